/*
 * Registers the payment-provider web clients with the application container when the module is
 * loaded through IModuleRegistrar. For each of seventeen concrete client classes,
 * RegisterComponents maps four keys to that one class: the IWebClient wrapper over its async
 * interface, the async interface, the IWebClient wrapper over its sync interface, and the sync
 * interface. The method only records mappings and builds no client. Any lifetime applied to them
 * is up to IQualaraAppContainerRegistry. Each key appears exactly once, so the order of the calls
 * never decides which class a key resolves to.
 */
using Qualara.Core.Contract.App;
using Qualara.Payments.Web.ServiceClients;


namespace Qualara.Payments.Web.ServiceClients
{
    /// <summary>
    /// Declared without an access modifier, so the class is internal to its assembly.
    /// </summary>
    class ModuleInit : IModuleRegistrar
    {
        /// <summary>
        /// Every group of four lines keeps the same order: async wrapper, async interface, sync
        /// wrapper, sync interface. A new client needs all four lines. A key left out here gets no
        /// mapping from this method.
        /// </summary>
        public void RegisterComponents(IQualaraAppContainerRegistry registry)
        {
			// The Billwerk account group points all four keys at BillwerkAccountApiServiceClient.
			// Sync and async callers, and those asking for the IWebClient wrapper, therefore all
			// get the same implementation type.
			registry.Register<Qualara.Core.Contract.WebClient.IWebClient<IBillwerkAccountApiServiceAsyncClient>, BillwerkAccountApiServiceClient>();
			registry.Register<IBillwerkAccountApiServiceAsyncClient, BillwerkAccountApiServiceClient>();
			registry.Register<Qualara.Core.Contract.WebClient.IWebClient<IBillwerkAccountApiServiceClient>, BillwerkAccountApiServiceClient>();
			registry.Register<IBillwerkAccountApiServiceClient, BillwerkAccountApiServiceClient>();
			// The customer client follows the same four-key pattern as the account client above.
			registry.Register<Qualara.Core.Contract.WebClient.IWebClient<IBillwerkCustomerApiServiceAsyncClient>, BillwerkCustomerApiServiceClient>();
			registry.Register<IBillwerkCustomerApiServiceAsyncClient, BillwerkCustomerApiServiceClient>();
			registry.Register<Qualara.Core.Contract.WebClient.IWebClient<IBillwerkCustomerApiServiceClient>, BillwerkCustomerApiServiceClient>();
			registry.Register<IBillwerkCustomerApiServiceClient, BillwerkCustomerApiServiceClient>();
			// FakeBillwerkApiServiceClient is registered only under its own Fake-named interfaces,
			// never under the Billwerk interfaces around it. It replaces none of them, and both
			// sets of keys exist side by side.
			registry.Register<Qualara.Core.Contract.WebClient.IWebClient<IFakeBillwerkApiServiceAsyncClient>, FakeBillwerkApiServiceClient>();
			registry.Register<IFakeBillwerkApiServiceAsyncClient, FakeBillwerkApiServiceClient>();
			registry.Register<Qualara.Core.Contract.WebClient.IWebClient<IFakeBillwerkApiServiceClient>, FakeBillwerkApiServiceClient>();
			registry.Register<IFakeBillwerkApiServiceClient, FakeBillwerkApiServiceClient>();
			// The invoice and plan groups that follow differ from the account group only in the
			// type names.
			registry.Register<Qualara.Core.Contract.WebClient.IWebClient<IBillwerkInvoiceApiServiceAsyncClient>, BillwerkInvoiceApiServiceClient>();
			registry.Register<IBillwerkInvoiceApiServiceAsyncClient, BillwerkInvoiceApiServiceClient>();
			registry.Register<Qualara.Core.Contract.WebClient.IWebClient<IBillwerkInvoiceApiServiceClient>, BillwerkInvoiceApiServiceClient>();
			registry.Register<IBillwerkInvoiceApiServiceClient, BillwerkInvoiceApiServiceClient>();
			registry.Register<Qualara.Core.Contract.WebClient.IWebClient<IBillwerkPlanApiServiceAsyncClient>, BillwerkPlanApiServiceClient>();
			registry.Register<IBillwerkPlanApiServiceAsyncClient, BillwerkPlanApiServiceClient>();
			registry.Register<Qualara.Core.Contract.WebClient.IWebClient<IBillwerkPlanApiServiceClient>, BillwerkPlanApiServiceClient>();
			registry.Register<IBillwerkPlanApiServiceClient, BillwerkPlanApiServiceClient>();
			// Type names are spelled out in full in every key. Renaming a client or its interfaces
			// means editing all four lines of its group.
			registry.Register<Qualara.Core.Contract.WebClient.IWebClient<IBillwerkSubscriptionApiServiceAsyncClient>, BillwerkSubscriptionApiServiceClient>();
			registry.Register<IBillwerkSubscriptionApiServiceAsyncClient, BillwerkSubscriptionApiServiceClient>();
			registry.Register<Qualara.Core.Contract.WebClient.IWebClient<IBillwerkSubscriptionApiServiceClient>, BillwerkSubscriptionApiServiceClient>();
			registry.Register<IBillwerkSubscriptionApiServiceClient, BillwerkSubscriptionApiServiceClient>();
			// This is the last of the seven Billwerk-prefixed groups, the Fake one included.
			registry.Register<Qualara.Core.Contract.WebClient.IWebClient<IBillwerkSupportApiServiceAsyncClient>, BillwerkSupportApiServiceClient>();
			registry.Register<IBillwerkSupportApiServiceAsyncClient, BillwerkSupportApiServiceClient>();
			registry.Register<Qualara.Core.Contract.WebClient.IWebClient<IBillwerkSupportApiServiceClient>, BillwerkSupportApiServiceClient>();
			registry.Register<IBillwerkSupportApiServiceClient, BillwerkSupportApiServiceClient>();
			// The two Flatpay groups, company and payment, map their async and sync contracts to
			// one class each, like every group here.
			registry.Register<Qualara.Core.Contract.WebClient.IWebClient<IFlatpayCompanyApiServiceAsyncClient>, FlatpayCompanyApiServiceClient>();
			registry.Register<IFlatpayCompanyApiServiceAsyncClient, FlatpayCompanyApiServiceClient>();
			registry.Register<Qualara.Core.Contract.WebClient.IWebClient<IFlatpayCompanyApiServiceClient>, FlatpayCompanyApiServiceClient>();
			registry.Register<IFlatpayCompanyApiServiceClient, FlatpayCompanyApiServiceClient>();
			registry.Register<Qualara.Core.Contract.WebClient.IWebClient<IFlatpayPaymentApiServiceAsyncClient>, FlatpayPaymentApiServiceClient>();
			registry.Register<IFlatpayPaymentApiServiceAsyncClient, FlatpayPaymentApiServiceClient>();
			registry.Register<Qualara.Core.Contract.WebClient.IWebClient<IFlatpayPaymentApiServiceClient>, FlatpayPaymentApiServiceClient>();
			registry.Register<IFlatpayPaymentApiServiceClient, FlatpayPaymentApiServiceClient>();
			// The three Stripe groups cover account, payment and terminal. Each has its own
			// concrete class, so the three never share an implementation.
			registry.Register<Qualara.Core.Contract.WebClient.IWebClient<IStripeAccountApiServiceAsyncClient>, StripeAccountApiServiceClient>();
			registry.Register<IStripeAccountApiServiceAsyncClient, StripeAccountApiServiceClient>();
			registry.Register<Qualara.Core.Contract.WebClient.IWebClient<IStripeAccountApiServiceClient>, StripeAccountApiServiceClient>();
			registry.Register<IStripeAccountApiServiceClient, StripeAccountApiServiceClient>();
			registry.Register<Qualara.Core.Contract.WebClient.IWebClient<IStripePaymentApiServiceAsyncClient>, StripePaymentApiServiceClient>();
			registry.Register<IStripePaymentApiServiceAsyncClient, StripePaymentApiServiceClient>();
			registry.Register<Qualara.Core.Contract.WebClient.IWebClient<IStripePaymentApiServiceClient>, StripePaymentApiServiceClient>();
			registry.Register<IStripePaymentApiServiceClient, StripePaymentApiServiceClient>();
			registry.Register<Qualara.Core.Contract.WebClient.IWebClient<IStripeTerminalApiServiceAsyncClient>, StripeTerminalApiServiceClient>();
			registry.Register<IStripeTerminalApiServiceAsyncClient, StripeTerminalApiServiceClient>();
			registry.Register<Qualara.Core.Contract.WebClient.IWebClient<IStripeTerminalApiServiceClient>, StripeTerminalApiServiceClient>();
			registry.Register<IStripeTerminalApiServiceClient, StripeTerminalApiServiceClient>();
			// Four Vipps groups start here: agreement, e-payment, merchant callback QR and sales
			// unit.
			registry.Register<Qualara.Core.Contract.WebClient.IWebClient<IVippsAgreementApiServiceAsyncClient>, VippsAgreementApiServiceClient>();
			registry.Register<IVippsAgreementApiServiceAsyncClient, VippsAgreementApiServiceClient>();
			registry.Register<Qualara.Core.Contract.WebClient.IWebClient<IVippsAgreementApiServiceClient>, VippsAgreementApiServiceClient>();
			registry.Register<IVippsAgreementApiServiceClient, VippsAgreementApiServiceClient>();
			registry.Register<Qualara.Core.Contract.WebClient.IWebClient<IVippsEPaymentApiServiceAsyncClient>, VippsEPaymentApiServiceClient>();
			registry.Register<IVippsEPaymentApiServiceAsyncClient, VippsEPaymentApiServiceClient>();
			registry.Register<Qualara.Core.Contract.WebClient.IWebClient<IVippsEPaymentApiServiceClient>, VippsEPaymentApiServiceClient>();
			registry.Register<IVippsEPaymentApiServiceClient, VippsEPaymentApiServiceClient>();
			// The MerchantCallbackQr client keeps that full name in all four of its keys.
			registry.Register<Qualara.Core.Contract.WebClient.IWebClient<IVippsMerchantCallbackQrApiServiceAsyncClient>, VippsMerchantCallbackQrApiServiceClient>();
			registry.Register<IVippsMerchantCallbackQrApiServiceAsyncClient, VippsMerchantCallbackQrApiServiceClient>();
			registry.Register<Qualara.Core.Contract.WebClient.IWebClient<IVippsMerchantCallbackQrApiServiceClient>, VippsMerchantCallbackQrApiServiceClient>();
			registry.Register<IVippsMerchantCallbackQrApiServiceClient, VippsMerchantCallbackQrApiServiceClient>();
			registry.Register<Qualara.Core.Contract.WebClient.IWebClient<IVippsSalesUnitApiServiceAsyncClient>, VippsSalesUnitApiServiceClient>();
			registry.Register<IVippsSalesUnitApiServiceAsyncClient, VippsSalesUnitApiServiceClient>();
			registry.Register<Qualara.Core.Contract.WebClient.IWebClient<IVippsSalesUnitApiServiceClient>, VippsSalesUnitApiServiceClient>();
			registry.Register<IVippsSalesUnitApiServiceClient, VippsSalesUnitApiServiceClient>();
			// Worldline integration is the final group. No key depends on another, so a new group
			// can go anywhere in the method.
			registry.Register<Qualara.Core.Contract.WebClient.IWebClient<IWorldlineIntegrationApiServiceAsyncClient>, WorldlineIntegrationApiServiceClient>();
			registry.Register<IWorldlineIntegrationApiServiceAsyncClient, WorldlineIntegrationApiServiceClient>();
			registry.Register<Qualara.Core.Contract.WebClient.IWebClient<IWorldlineIntegrationApiServiceClient>, WorldlineIntegrationApiServiceClient>();
			registry.Register<IWorldlineIntegrationApiServiceClient, WorldlineIntegrationApiServiceClient>();
		}
    }
}
