/*
 * Registers the financial web service clients with the application container so that other code
 * can obtain them by interface. ModuleInit implements IModuleRegistrar, and its single method
 * RegisterComponents takes the registry and adds every mapping in one straight pass; the class
 * keeps no state of its own. Each client class is mapped under four service types in a fixed
 * order: IWebClient of its async interface, the async interface itself, IWebClient of its sync
 * interface, and the sync interface itself. RegisterComponents has to run before anything resolves
 * one of these clients through the registry it was given.
 */
using Qualara.Core.Contract.App;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Internal, so it is visible only inside its own assembly, and code elsewhere reaches it through
/// the IModuleRegistrar contract. It declares no fields, so any instance behaves like any other,
/// and calling RegisterComponents on a fresh instance gives the same mappings as calling it on an
/// old one.
/// </summary>
internal class ModuleInit : IModuleRegistrar
{
    /// <summary>
    /// Adds every client mapping to the registry passed in, with no branches or conditions, so each
    /// call adds the same set. Each service type named in this method appears in exactly one
    /// Register call. No line here therefore replaces a mapping made by another line, and the order
    /// of the groups does not change which class a type maps to. No lifetime argument is passed on
    /// any call, so how long a resolved client lives is whatever Register itself applies.
    /// </summary>
    public void RegisterComponents(IQualaraAppContainerRegistry registry)
    {
            
		// Each run of four lines serves one client class. Here
		// AccountingDraftSettingsApiServiceClient is registered under its async interface, both
		// wrapped in IWebClient and bare, and then under its sync interface in the same two forms.
		// A consumer asking for IWebClient<IAccountingDraftSettingsApiServiceAsyncClient> and
		// another asking for IAccountingDraftSettingsApiServiceClient both get
		// AccountingDraftSettingsApiServiceClient; whether they share one object depends on the
		// lifetime Register applies.
		registry.Register<IWebClient<IAccountingDraftSettingsApiServiceAsyncClient>, AccountingDraftSettingsApiServiceClient>();		
		registry.Register<IAccountingDraftSettingsApiServiceAsyncClient, AccountingDraftSettingsApiServiceClient>();
		// The IWebClient wrapper is registered once per interface, not once per class.
		// IWebClient<IAccountingDraftSettingsApiServiceAsyncClient> and
		// IWebClient<IAccountingDraftSettingsApiServiceClient> are distinct closed generic types.
		// Dropping this line would leave the sync wrapper type without a mapping from this method,
		// even though the async wrapper two lines up still has one.
		registry.Register<IWebClient<IAccountingDraftSettingsApiServiceClient>, AccountingDraftSettingsApiServiceClient>();		
		registry.Register<IAccountingDraftSettingsApiServiceClient, AccountingDraftSettingsApiServiceClient>();
		// The same four-line shape repeats for ActionCodeApiServiceClient. To add a new client,
		// copy all four lines and change both interface names and the class. A group that keeps
		// only the sync lines or only the async lines leaves half of its service types unmapped by
		// this method.
		registry.Register<IWebClient<IActionCodeApiServiceAsyncClient>, ActionCodeApiServiceClient>();		
		registry.Register<IActionCodeApiServiceAsyncClient, ActionCodeApiServiceClient>();
		registry.Register<IWebClient<IActionCodeApiServiceClient>, ActionCodeApiServiceClient>();		
		registry.Register<IActionCodeApiServiceClient, ActionCodeApiServiceClient>();
		// ActorFinancialAddressApiServiceClient follows the same shape. The type argument inside
		// IWebClient picks the class. Asking for
		// IWebClient<IActorFinancialAddressApiServiceClient> yields
		// ActorFinancialAddressApiServiceClient and no other client, because that closed type is
		// named in this group alone.
		registry.Register<IWebClient<IActorFinancialAddressApiServiceAsyncClient>, ActorFinancialAddressApiServiceClient>();		
		registry.Register<IActorFinancialAddressApiServiceAsyncClient, ActorFinancialAddressApiServiceClient>();
		registry.Register<IWebClient<IActorFinancialAddressApiServiceClient>, ActorFinancialAddressApiServiceClient>();		
		registry.Register<IActorFinancialAddressApiServiceClient, ActorFinancialAddressApiServiceClient>();
		// Both the async and the sync interface of FinancialApplicationNotesApiServiceClient map
		// to this one class. Any change to the class therefore shows through both interfaces and
		// both IWebClient wrappers at once, and no separate sync or async class needs updating.
		registry.Register<IWebClient<IFinancialApplicationNotesApiServiceAsyncClient>, FinancialApplicationNotesApiServiceClient>();		
		registry.Register<IFinancialApplicationNotesApiServiceAsyncClient, FinancialApplicationNotesApiServiceClient>();
		registry.Register<IWebClient<IFinancialApplicationNotesApiServiceClient>, FinancialApplicationNotesApiServiceClient>();		
		registry.Register<IFinancialApplicationNotesApiServiceClient, FinancialApplicationNotesApiServiceClient>();
		registry.Register<IWebClient<IFinancialAttachmentTypeApiServiceAsyncClient>, FinancialAttachmentTypeApiServiceClient>();		
		registry.Register<IFinancialAttachmentTypeApiServiceAsyncClient, FinancialAttachmentTypeApiServiceClient>();
		registry.Register<IWebClient<IFinancialAttachmentTypeApiServiceClient>, FinancialAttachmentTypeApiServiceClient>();		
		registry.Register<IFinancialAttachmentTypeApiServiceClient, FinancialAttachmentTypeApiServiceClient>();
		registry.Register<IWebClient<IBankAccountSetupApiServiceAsyncClient>, BankAccountSetupApiServiceClient>();		
		registry.Register<IBankAccountSetupApiServiceAsyncClient, BankAccountSetupApiServiceClient>();
		registry.Register<IWebClient<IBankAccountSetupApiServiceClient>, BankAccountSetupApiServiceClient>();		
		registry.Register<IBankAccountSetupApiServiceClient, BankAccountSetupApiServiceClient>();
		// FinancialBatchApiServiceClient. Renaming either interface of a group means editing two
		// lines: the bare registration and the IWebClient one. If only one is changed, the other
		// still names the old type, and the file stops compiling once that old name no longer
		// exists.
		registry.Register<IWebClient<IFinancialBatchApiServiceAsyncClient>, FinancialBatchApiServiceClient>();		
		registry.Register<IFinancialBatchApiServiceAsyncClient, FinancialBatchApiServiceClient>();
		registry.Register<IWebClient<IFinancialBatchApiServiceClient>, FinancialBatchApiServiceClient>();		
		registry.Register<IFinancialBatchApiServiceClient, FinancialBatchApiServiceClient>();
		// FinancialCalculationApiServiceClient and SalesItemAccountingApiServiceClient in the next
		// group are separate classes with separate interfaces. No line links them, so resolving
		// one of their interfaces never yields the other class.
		registry.Register<IWebClient<IFinancialCalculationApiServiceAsyncClient>, FinancialCalculationApiServiceClient>();		
		registry.Register<IFinancialCalculationApiServiceAsyncClient, FinancialCalculationApiServiceClient>();
		registry.Register<IWebClient<IFinancialCalculationApiServiceClient>, FinancialCalculationApiServiceClient>();		
		registry.Register<IFinancialCalculationApiServiceClient, FinancialCalculationApiServiceClient>();
		registry.Register<IWebClient<ISalesItemAccountingApiServiceAsyncClient>, SalesItemAccountingApiServiceClient>();		
		registry.Register<ISalesItemAccountingApiServiceAsyncClient, SalesItemAccountingApiServiceClient>();
		registry.Register<IWebClient<ISalesItemAccountingApiServiceClient>, SalesItemAccountingApiServiceClient>();		
		registry.Register<ISalesItemAccountingApiServiceClient, SalesItemAccountingApiServiceClient>();
		// CustomerSubscriptionApiServiceClient. There are four Register calls per class, so adding
		// one client adds four entries. Removing a client means removing all four lines of its
		// group, or the remaining ones still map its leftover service types.
		registry.Register<IWebClient<ICustomerSubscriptionApiServiceAsyncClient>, CustomerSubscriptionApiServiceClient>();		
		registry.Register<ICustomerSubscriptionApiServiceAsyncClient, CustomerSubscriptionApiServiceClient>();
		registry.Register<IWebClient<ICustomerSubscriptionApiServiceClient>, CustomerSubscriptionApiServiceClient>();		
		registry.Register<ICustomerSubscriptionApiServiceClient, CustomerSubscriptionApiServiceClient>();
		registry.Register<IWebClient<IFinancialCustomFieldApiServiceAsyncClient>, FinancialCustomFieldApiServiceClient>();		
		registry.Register<IFinancialCustomFieldApiServiceAsyncClient, FinancialCustomFieldApiServiceClient>();
		registry.Register<IWebClient<IFinancialCustomFieldApiServiceClient>, FinancialCustomFieldApiServiceClient>();		
		registry.Register<IFinancialCustomFieldApiServiceClient, FinancialCustomFieldApiServiceClient>();
		// FinancialDataExistenceApiServiceClient is mapped the same way as its neighbours. Where a
		// group sits in the method only affects how easy it is to read, because no two groups
		// share a service type.
		registry.Register<IWebClient<IFinancialDataExistenceApiServiceAsyncClient>, FinancialDataExistenceApiServiceClient>();		
		registry.Register<IFinancialDataExistenceApiServiceAsyncClient, FinancialDataExistenceApiServiceClient>();
		registry.Register<IWebClient<IFinancialDataExistenceApiServiceClient>, FinancialDataExistenceApiServiceClient>();		
		registry.Register<IFinancialDataExistenceApiServiceClient, FinancialDataExistenceApiServiceClient>();
		// DiscountApiServiceClient and DiscountCalculationApiServiceClient in the next group are
		// registered independently. Asking for IDiscountApiServiceClient gives
		// DiscountApiServiceClient, and asking for IDiscountCalculationApiServiceClient gives
		// DiscountCalculationApiServiceClient. Routing both to one class would mean repointing all
		// eight lines.
		registry.Register<IWebClient<IDiscountApiServiceAsyncClient>, DiscountApiServiceClient>();		
		registry.Register<IDiscountApiServiceAsyncClient, DiscountApiServiceClient>();
		registry.Register<IWebClient<IDiscountApiServiceClient>, DiscountApiServiceClient>();		
		registry.Register<IDiscountApiServiceClient, DiscountApiServiceClient>();
		registry.Register<IWebClient<IDiscountCalculationApiServiceAsyncClient>, DiscountCalculationApiServiceClient>();		
		registry.Register<IDiscountCalculationApiServiceAsyncClient, DiscountCalculationApiServiceClient>();
		registry.Register<IWebClient<IDiscountCalculationApiServiceClient>, DiscountCalculationApiServiceClient>();		
		registry.Register<IDiscountCalculationApiServiceClient, DiscountCalculationApiServiceClient>();
		// LimitApiServiceClient uses the same order as every group: async wrapper, async
		// interface, sync wrapper, sync interface. Keeping that order throughout makes a missing
		// or mismatched line easy to spot when scanning down the method.
		registry.Register<IWebClient<ILimitApiServiceAsyncClient>, LimitApiServiceClient>();		
		registry.Register<ILimitApiServiceAsyncClient, LimitApiServiceClient>();
		registry.Register<IWebClient<ILimitApiServiceClient>, LimitApiServiceClient>();		
		registry.Register<ILimitApiServiceClient, LimitApiServiceClient>();
		registry.Register<IWebClient<IDispatchApiServiceAsyncClient>, DispatchApiServiceClient>();		
		registry.Register<IDispatchApiServiceAsyncClient, DispatchApiServiceClient>();
		registry.Register<IWebClient<IDispatchApiServiceClient>, DispatchApiServiceClient>();		
		registry.Register<IDispatchApiServiceClient, DispatchApiServiceClient>();
		// FinancialAccountingDraftUsageApiServiceClient is a different class from
		// AccountingDraftSettingsApiServiceClient at the top of the method. The two only share
		// part of a name, and each has its own four mappings.
		registry.Register<IWebClient<IFinancialAccountingDraftUsageApiServiceAsyncClient>, FinancialAccountingDraftUsageApiServiceClient>();		
		registry.Register<IFinancialAccountingDraftUsageApiServiceAsyncClient, FinancialAccountingDraftUsageApiServiceClient>();
		registry.Register<IWebClient<IFinancialAccountingDraftUsageApiServiceClient>, FinancialAccountingDraftUsageApiServiceClient>();		
		registry.Register<IFinancialAccountingDraftUsageApiServiceClient, FinancialAccountingDraftUsageApiServiceClient>();
		// IncomingEanRequisitionApiServiceClient and InvoiceEanRequisitionApiServiceClient below
		// are two distinct clients. A consumer must ask for the interface of the one it needs,
		// because neither interface is mapped to the other's class.
		registry.Register<IWebClient<IIncomingEanRequisitionApiServiceAsyncClient>, IncomingEanRequisitionApiServiceClient>();		
		registry.Register<IIncomingEanRequisitionApiServiceAsyncClient, IncomingEanRequisitionApiServiceClient>();
		registry.Register<IWebClient<IIncomingEanRequisitionApiServiceClient>, IncomingEanRequisitionApiServiceClient>();		
		registry.Register<IIncomingEanRequisitionApiServiceClient, IncomingEanRequisitionApiServiceClient>();
		registry.Register<IWebClient<IInvoiceEanRequisitionApiServiceAsyncClient>, InvoiceEanRequisitionApiServiceClient>();		
		registry.Register<IInvoiceEanRequisitionApiServiceAsyncClient, InvoiceEanRequisitionApiServiceClient>();
		registry.Register<IWebClient<IInvoiceEanRequisitionApiServiceClient>, InvoiceEanRequisitionApiServiceClient>();		
		registry.Register<IInvoiceEanRequisitionApiServiceClient, InvoiceEanRequisitionApiServiceClient>();
		// FinancialEavFieldsApiServiceClient and FinancialEavFieldTagApiServiceClient are adjacent
		// groups with their own interfaces. Their names differ in both the word and the plural, so
		// a copy-and-paste edit must keep each interface paired with its own class.
		registry.Register<IWebClient<IFinancialEavFieldsApiServiceAsyncClient>, FinancialEavFieldsApiServiceClient>();		
		registry.Register<IFinancialEavFieldsApiServiceAsyncClient, FinancialEavFieldsApiServiceClient>();
		registry.Register<IWebClient<IFinancialEavFieldsApiServiceClient>, FinancialEavFieldsApiServiceClient>();		
		registry.Register<IFinancialEavFieldsApiServiceClient, FinancialEavFieldsApiServiceClient>();
		registry.Register<IWebClient<IFinancialEavFieldTagApiServiceAsyncClient>, FinancialEavFieldTagApiServiceClient>();		
		registry.Register<IFinancialEavFieldTagApiServiceAsyncClient, FinancialEavFieldTagApiServiceClient>();
		registry.Register<IWebClient<IFinancialEavFieldTagApiServiceClient>, FinancialEavFieldTagApiServiceClient>();		
		registry.Register<IFinancialEavFieldTagApiServiceClient, FinancialEavFieldTagApiServiceClient>();
		registry.Register<IWebClient<IFinancialSmsApiServiceAsyncClient>, FinancialSmsApiServiceClient>();		
		registry.Register<IFinancialSmsApiServiceAsyncClient, FinancialSmsApiServiceClient>();
		registry.Register<IWebClient<IFinancialSmsApiServiceClient>, FinancialSmsApiServiceClient>();		
		registry.Register<IFinancialSmsApiServiceClient, FinancialSmsApiServiceClient>();
		// FinancialProductConfigurationApiServiceClient here and FinancialProductApiServiceClient
		// further down are separate registrations. IFinancialProductApiServiceClient resolves only
		// to FinancialProductApiServiceClient, never to the configuration client.
		registry.Register<IWebClient<IFinancialProductConfigurationApiServiceAsyncClient>, FinancialProductConfigurationApiServiceClient>();		
		registry.Register<IFinancialProductConfigurationApiServiceAsyncClient, FinancialProductConfigurationApiServiceClient>();
		registry.Register<IWebClient<IFinancialProductConfigurationApiServiceClient>, FinancialProductConfigurationApiServiceClient>();		
		registry.Register<IFinancialProductConfigurationApiServiceClient, FinancialProductConfigurationApiServiceClient>();
		// GiftCardApiServiceClient and GiftCardTypeApiServiceClient form two groups. Each class
		// can be reached only through the four service types listed in its own group.
		registry.Register<IWebClient<IGiftCardApiServiceAsyncClient>, GiftCardApiServiceClient>();		
		registry.Register<IGiftCardApiServiceAsyncClient, GiftCardApiServiceClient>();
		registry.Register<IWebClient<IGiftCardApiServiceClient>, GiftCardApiServiceClient>();		
		registry.Register<IGiftCardApiServiceClient, GiftCardApiServiceClient>();
		registry.Register<IWebClient<IGiftCardTypeApiServiceAsyncClient>, GiftCardTypeApiServiceClient>();		
		registry.Register<IGiftCardTypeApiServiceAsyncClient, GiftCardTypeApiServiceClient>();
		registry.Register<IWebClient<IGiftCardTypeApiServiceClient>, GiftCardTypeApiServiceClient>();		
		registry.Register<IGiftCardTypeApiServiceClient, GiftCardTypeApiServiceClient>();
		registry.Register<IWebClient<IFinancialProductApiServiceAsyncClient>, FinancialProductApiServiceClient>();		
		registry.Register<IFinancialProductApiServiceAsyncClient, FinancialProductApiServiceClient>();
		registry.Register<IWebClient<IFinancialProductApiServiceClient>, FinancialProductApiServiceClient>();		
		registry.Register<IFinancialProductApiServiceClient, FinancialProductApiServiceClient>();
		registry.Register<IWebClient<IProductInstanceActorRelationApiServiceAsyncClient>, ProductInstanceActorRelationApiServiceClient>();		
		registry.Register<IProductInstanceActorRelationApiServiceAsyncClient, ProductInstanceActorRelationApiServiceClient>();
		registry.Register<IWebClient<IProductInstanceActorRelationApiServiceClient>, ProductInstanceActorRelationApiServiceClient>();		
		registry.Register<IProductInstanceActorRelationApiServiceClient, ProductInstanceActorRelationApiServiceClient>();
		// Four invoice clients follow, each mapped under its own four types:
		// InvoiceApiServiceClient, InvoiceSupportApiServiceClient,
		// InvoiceAttachmentApiServiceClient and BulkInvoiceApiServiceClient. Code that needs both
		// invoices and their attachments has to resolve two separate interfaces.
		registry.Register<IWebClient<IInvoiceApiServiceAsyncClient>, InvoiceApiServiceClient>();		
		registry.Register<IInvoiceApiServiceAsyncClient, InvoiceApiServiceClient>();
		registry.Register<IWebClient<IInvoiceApiServiceClient>, InvoiceApiServiceClient>();		
		registry.Register<IInvoiceApiServiceClient, InvoiceApiServiceClient>();
		registry.Register<IWebClient<IInvoiceSupportApiServiceAsyncClient>, InvoiceSupportApiServiceClient>();		
		registry.Register<IInvoiceSupportApiServiceAsyncClient, InvoiceSupportApiServiceClient>();
		registry.Register<IWebClient<IInvoiceSupportApiServiceClient>, InvoiceSupportApiServiceClient>();		
		registry.Register<IInvoiceSupportApiServiceClient, InvoiceSupportApiServiceClient>();
		registry.Register<IWebClient<IInvoiceAttachmentApiServiceAsyncClient>, InvoiceAttachmentApiServiceClient>();		
		registry.Register<IInvoiceAttachmentApiServiceAsyncClient, InvoiceAttachmentApiServiceClient>();
		registry.Register<IWebClient<IInvoiceAttachmentApiServiceClient>, InvoiceAttachmentApiServiceClient>();		
		registry.Register<IInvoiceAttachmentApiServiceClient, InvoiceAttachmentApiServiceClient>();
		registry.Register<IWebClient<IBulkInvoiceApiServiceAsyncClient>, BulkInvoiceApiServiceClient>();		
		registry.Register<IBulkInvoiceApiServiceAsyncClient, BulkInvoiceApiServiceClient>();
		registry.Register<IWebClient<IBulkInvoiceApiServiceClient>, BulkInvoiceApiServiceClient>();		
		registry.Register<IBulkInvoiceApiServiceClient, BulkInvoiceApiServiceClient>();
		registry.Register<IWebClient<ILevelApiServiceAsyncClient>, LevelApiServiceClient>();		
		registry.Register<ILevelApiServiceAsyncClient, LevelApiServiceClient>();
		registry.Register<IWebClient<ILevelApiServiceClient>, LevelApiServiceClient>();		
		registry.Register<ILevelApiServiceClient, LevelApiServiceClient>();
		// LoyaltyPointsApiServiceClient and LoyaltyProgramApiServiceClient are separate classes.
		// Resolving ILoyaltyProgramApiServiceAsyncClient yields LoyaltyProgramApiServiceClient
		// only.
		registry.Register<IWebClient<ILoyaltyPointsApiServiceAsyncClient>, LoyaltyPointsApiServiceClient>();		
		registry.Register<ILoyaltyPointsApiServiceAsyncClient, LoyaltyPointsApiServiceClient>();
		registry.Register<IWebClient<ILoyaltyPointsApiServiceClient>, LoyaltyPointsApiServiceClient>();		
		registry.Register<ILoyaltyPointsApiServiceClient, LoyaltyPointsApiServiceClient>();
		registry.Register<IWebClient<ILoyaltyProgramApiServiceAsyncClient>, LoyaltyProgramApiServiceClient>();		
		registry.Register<ILoyaltyProgramApiServiceAsyncClient, LoyaltyProgramApiServiceClient>();
		registry.Register<IWebClient<ILoyaltyProgramApiServiceClient>, LoyaltyProgramApiServiceClient>();		
		registry.Register<ILoyaltyProgramApiServiceClient, LoyaltyProgramApiServiceClient>();
		registry.Register<IWebClient<IMyDayApiServiceAsyncClient>, MyDayApiServiceClient>();		
		registry.Register<IMyDayApiServiceAsyncClient, MyDayApiServiceClient>();
		registry.Register<IWebClient<IMyDayApiServiceClient>, MyDayApiServiceClient>();		
		registry.Register<IMyDayApiServiceClient, MyDayApiServiceClient>();
		registry.Register<IWebClient<IFinancialNumberSeriesApiServiceAsyncClient>, FinancialNumberSeriesApiServiceClient>();		
		registry.Register<IFinancialNumberSeriesApiServiceAsyncClient, FinancialNumberSeriesApiServiceClient>();
		registry.Register<IWebClient<IFinancialNumberSeriesApiServiceClient>, FinancialNumberSeriesApiServiceClient>();		
		registry.Register<IFinancialNumberSeriesApiServiceClient, FinancialNumberSeriesApiServiceClient>();
		// OutgoingPaymentApiServiceClient comes first, then PaymentLinkApiServiceClient and
		// PaymentLinkMessagesApiServiceClient as two further groups. The message client is not
		// reachable through the payment link interfaces, and the payment link client is not
		// reachable through the message interfaces.
		registry.Register<IWebClient<IOutgoingPaymentApiServiceAsyncClient>, OutgoingPaymentApiServiceClient>();		
		registry.Register<IOutgoingPaymentApiServiceAsyncClient, OutgoingPaymentApiServiceClient>();
		registry.Register<IWebClient<IOutgoingPaymentApiServiceClient>, OutgoingPaymentApiServiceClient>();		
		registry.Register<IOutgoingPaymentApiServiceClient, OutgoingPaymentApiServiceClient>();
		registry.Register<IWebClient<IPaymentLinkApiServiceAsyncClient>, PaymentLinkApiServiceClient>();		
		registry.Register<IPaymentLinkApiServiceAsyncClient, PaymentLinkApiServiceClient>();
		registry.Register<IWebClient<IPaymentLinkApiServiceClient>, PaymentLinkApiServiceClient>();		
		registry.Register<IPaymentLinkApiServiceClient, PaymentLinkApiServiceClient>();
		registry.Register<IWebClient<IPaymentLinkMessagesApiServiceAsyncClient>, PaymentLinkMessagesApiServiceClient>();		
		registry.Register<IPaymentLinkMessagesApiServiceAsyncClient, PaymentLinkMessagesApiServiceClient>();
		registry.Register<IWebClient<IPaymentLinkMessagesApiServiceClient>, PaymentLinkMessagesApiServiceClient>();		
		registry.Register<IPaymentLinkMessagesApiServiceClient, PaymentLinkMessagesApiServiceClient>();
		// The purchase clients run from here through
		// PurchaseOrderSupplierReferenceApiServiceClient. They cover settings, delivery, invoice,
		// invoice approval, invoice attachment, order and supplier reference: seven classes and
		// twenty-eight Register calls, each class under its own four types.
		registry.Register<IWebClient<IPurchaseSettingsApiServiceAsyncClient>, PurchaseSettingsApiServiceClient>();		
		registry.Register<IPurchaseSettingsApiServiceAsyncClient, PurchaseSettingsApiServiceClient>();
		registry.Register<IWebClient<IPurchaseSettingsApiServiceClient>, PurchaseSettingsApiServiceClient>();		
		registry.Register<IPurchaseSettingsApiServiceClient, PurchaseSettingsApiServiceClient>();
		registry.Register<IWebClient<IPurchaseDeliveryApiServiceAsyncClient>, PurchaseDeliveryApiServiceClient>();		
		registry.Register<IPurchaseDeliveryApiServiceAsyncClient, PurchaseDeliveryApiServiceClient>();
		registry.Register<IWebClient<IPurchaseDeliveryApiServiceClient>, PurchaseDeliveryApiServiceClient>();		
		registry.Register<IPurchaseDeliveryApiServiceClient, PurchaseDeliveryApiServiceClient>();
		registry.Register<IWebClient<IPurchaseInvoiceApiServiceAsyncClient>, PurchaseInvoiceApiServiceClient>();		
		registry.Register<IPurchaseInvoiceApiServiceAsyncClient, PurchaseInvoiceApiServiceClient>();
		registry.Register<IWebClient<IPurchaseInvoiceApiServiceClient>, PurchaseInvoiceApiServiceClient>();		
		registry.Register<IPurchaseInvoiceApiServiceClient, PurchaseInvoiceApiServiceClient>();
		registry.Register<IWebClient<IPurchaseInvoiceApprovalApiServiceAsyncClient>, PurchaseInvoiceApprovalApiServiceClient>();		
		registry.Register<IPurchaseInvoiceApprovalApiServiceAsyncClient, PurchaseInvoiceApprovalApiServiceClient>();
		registry.Register<IWebClient<IPurchaseInvoiceApprovalApiServiceClient>, PurchaseInvoiceApprovalApiServiceClient>();		
		registry.Register<IPurchaseInvoiceApprovalApiServiceClient, PurchaseInvoiceApprovalApiServiceClient>();
		registry.Register<IWebClient<IPurchaseInvoiceAttachmentApiServiceAsyncClient>, PurchaseInvoiceAttachmentApiServiceClient>();		
		registry.Register<IPurchaseInvoiceAttachmentApiServiceAsyncClient, PurchaseInvoiceAttachmentApiServiceClient>();
		registry.Register<IWebClient<IPurchaseInvoiceAttachmentApiServiceClient>, PurchaseInvoiceAttachmentApiServiceClient>();		
		registry.Register<IPurchaseInvoiceAttachmentApiServiceClient, PurchaseInvoiceAttachmentApiServiceClient>();
		registry.Register<IWebClient<IPurchaseOrderApiServiceAsyncClient>, PurchaseOrderApiServiceClient>();		
		registry.Register<IPurchaseOrderApiServiceAsyncClient, PurchaseOrderApiServiceClient>();
		registry.Register<IWebClient<IPurchaseOrderApiServiceClient>, PurchaseOrderApiServiceClient>();		
		registry.Register<IPurchaseOrderApiServiceClient, PurchaseOrderApiServiceClient>();
		registry.Register<IWebClient<IPurchaseOrderSupplierReferenceApiServiceAsyncClient>, PurchaseOrderSupplierReferenceApiServiceClient>();		
		registry.Register<IPurchaseOrderSupplierReferenceApiServiceAsyncClient, PurchaseOrderSupplierReferenceApiServiceClient>();
		registry.Register<IWebClient<IPurchaseOrderSupplierReferenceApiServiceClient>, PurchaseOrderSupplierReferenceApiServiceClient>();		
		registry.Register<IPurchaseOrderSupplierReferenceApiServiceClient, PurchaseOrderSupplierReferenceApiServiceClient>();
		registry.Register<IWebClient<IRefundCouponApiServiceAsyncClient>, RefundCouponApiServiceClient>();		
		registry.Register<IRefundCouponApiServiceAsyncClient, RefundCouponApiServiceClient>();
		registry.Register<IWebClient<IRefundCouponApiServiceClient>, RefundCouponApiServiceClient>();		
		registry.Register<IRefundCouponApiServiceClient, RefundCouponApiServiceClient>();
		// The sales order clients begin here with SalesOrderClaimApiServiceClient. They continue,
		// with other clients mixed in, down to SalesOrderProductRuleApiServiceClient, and each has
		// its own group.
		registry.Register<IWebClient<ISalesOrderClaimApiServiceAsyncClient>, SalesOrderClaimApiServiceClient>();		
		registry.Register<ISalesOrderClaimApiServiceAsyncClient, SalesOrderClaimApiServiceClient>();
		registry.Register<IWebClient<ISalesOrderClaimApiServiceClient>, SalesOrderClaimApiServiceClient>();		
		registry.Register<ISalesOrderClaimApiServiceClient, SalesOrderClaimApiServiceClient>();
		// SalesOrderQuoteApiServiceClient has companion clients for quote attachments and quote
		// tasks in the next two groups. Each is its own class, so
		// IWebClient<ISalesOrderQuoteTasksApiServiceClient> returns
		// SalesOrderQuoteTasksApiServiceClient, not the quote client.
		registry.Register<IWebClient<ISalesOrderQuoteApiServiceAsyncClient>, SalesOrderQuoteApiServiceClient>();		
		registry.Register<ISalesOrderQuoteApiServiceAsyncClient, SalesOrderQuoteApiServiceClient>();
		registry.Register<IWebClient<ISalesOrderQuoteApiServiceClient>, SalesOrderQuoteApiServiceClient>();		
		registry.Register<ISalesOrderQuoteApiServiceClient, SalesOrderQuoteApiServiceClient>();
		registry.Register<IWebClient<ISalesOrderQuoteAttachmentApiServiceAsyncClient>, SalesOrderQuoteAttachmentApiServiceClient>();		
		registry.Register<ISalesOrderQuoteAttachmentApiServiceAsyncClient, SalesOrderQuoteAttachmentApiServiceClient>();
		registry.Register<IWebClient<ISalesOrderQuoteAttachmentApiServiceClient>, SalesOrderQuoteAttachmentApiServiceClient>();		
		registry.Register<ISalesOrderQuoteAttachmentApiServiceClient, SalesOrderQuoteAttachmentApiServiceClient>();
		registry.Register<IWebClient<ISalesOrderQuoteTasksApiServiceAsyncClient>, SalesOrderQuoteTasksApiServiceClient>();		
		registry.Register<ISalesOrderQuoteTasksApiServiceAsyncClient, SalesOrderQuoteTasksApiServiceClient>();
		registry.Register<IWebClient<ISalesOrderQuoteTasksApiServiceClient>, SalesOrderQuoteTasksApiServiceClient>();		
		registry.Register<ISalesOrderQuoteTasksApiServiceClient, SalesOrderQuoteTasksApiServiceClient>();
		registry.Register<IWebClient<ISalesOrderActorUpdatedRequisitionApiServiceAsyncClient>, SalesOrderActorUpdatedRequisitionApiServiceClient>();		
		registry.Register<ISalesOrderActorUpdatedRequisitionApiServiceAsyncClient, SalesOrderActorUpdatedRequisitionApiServiceClient>();
		registry.Register<IWebClient<ISalesOrderActorUpdatedRequisitionApiServiceClient>, SalesOrderActorUpdatedRequisitionApiServiceClient>();		
		registry.Register<ISalesOrderActorUpdatedRequisitionApiServiceClient, SalesOrderActorUpdatedRequisitionApiServiceClient>();
		// CollectSalesOrderApiServiceClient and SalesOrderApiServiceClient in the next group are
		// separate classes. ICollectSalesOrderApiServiceClient maps only to the collect client.
		registry.Register<IWebClient<ICollectSalesOrderApiServiceAsyncClient>, CollectSalesOrderApiServiceClient>();		
		registry.Register<ICollectSalesOrderApiServiceAsyncClient, CollectSalesOrderApiServiceClient>();
		registry.Register<IWebClient<ICollectSalesOrderApiServiceClient>, CollectSalesOrderApiServiceClient>();		
		registry.Register<ICollectSalesOrderApiServiceClient, CollectSalesOrderApiServiceClient>();
		registry.Register<IWebClient<ISalesOrderApiServiceAsyncClient>, SalesOrderApiServiceClient>();		
		registry.Register<ISalesOrderApiServiceAsyncClient, SalesOrderApiServiceClient>();
		registry.Register<IWebClient<ISalesOrderApiServiceClient>, SalesOrderApiServiceClient>();		
		registry.Register<ISalesOrderApiServiceClient, SalesOrderApiServiceClient>();
		registry.Register<IWebClient<ISalesOrderItemStateApiServiceAsyncClient>, SalesOrderItemStateApiServiceClient>();		
		registry.Register<ISalesOrderItemStateApiServiceAsyncClient, SalesOrderItemStateApiServiceClient>();
		registry.Register<IWebClient<ISalesOrderItemStateApiServiceClient>, SalesOrderItemStateApiServiceClient>();		
		registry.Register<ISalesOrderItemStateApiServiceClient, SalesOrderItemStateApiServiceClient>();
		registry.Register<IWebClient<ISalesOrderReactionsApiServiceAsyncClient>, SalesOrderReactionsApiServiceClient>();		
		registry.Register<ISalesOrderReactionsApiServiceAsyncClient, SalesOrderReactionsApiServiceClient>();
		registry.Register<IWebClient<ISalesOrderReactionsApiServiceClient>, SalesOrderReactionsApiServiceClient>();		
		registry.Register<ISalesOrderReactionsApiServiceClient, SalesOrderReactionsApiServiceClient>();
		// SalesOrderTasksApiServiceClient, SalesOrderTaskTypeSetupApiServiceClient,
		// GeneralTaskApiServiceClient and TaskAssigneeOptionApiServiceClient are four separate
		// classes. No registration here routes the task interface of one group to the class of
		// another.
		registry.Register<IWebClient<ISalesOrderTasksApiServiceAsyncClient>, SalesOrderTasksApiServiceClient>();		
		registry.Register<ISalesOrderTasksApiServiceAsyncClient, SalesOrderTasksApiServiceClient>();
		registry.Register<IWebClient<ISalesOrderTasksApiServiceClient>, SalesOrderTasksApiServiceClient>();		
		registry.Register<ISalesOrderTasksApiServiceClient, SalesOrderTasksApiServiceClient>();
		registry.Register<IWebClient<ISalesOrderTaskTypeSetupApiServiceAsyncClient>, SalesOrderTaskTypeSetupApiServiceClient>();		
		registry.Register<ISalesOrderTaskTypeSetupApiServiceAsyncClient, SalesOrderTaskTypeSetupApiServiceClient>();
		registry.Register<IWebClient<ISalesOrderTaskTypeSetupApiServiceClient>, SalesOrderTaskTypeSetupApiServiceClient>();		
		registry.Register<ISalesOrderTaskTypeSetupApiServiceClient, SalesOrderTaskTypeSetupApiServiceClient>();
		registry.Register<IWebClient<ISalesOrderTypeApiServiceAsyncClient>, SalesOrderTypeApiServiceClient>();		
		registry.Register<ISalesOrderTypeApiServiceAsyncClient, SalesOrderTypeApiServiceClient>();
		registry.Register<IWebClient<ISalesOrderTypeApiServiceClient>, SalesOrderTypeApiServiceClient>();		
		registry.Register<ISalesOrderTypeApiServiceClient, SalesOrderTypeApiServiceClient>();
		// AppointmentApiServiceClient sits among the sales order groups but follows exactly the
		// same four-line pattern. Its place in the list changes nothing about how it resolves.
		registry.Register<IWebClient<IAppointmentApiServiceAsyncClient>, AppointmentApiServiceClient>();		
		registry.Register<IAppointmentApiServiceAsyncClient, AppointmentApiServiceClient>();
		registry.Register<IWebClient<IAppointmentApiServiceClient>, AppointmentApiServiceClient>();		
		registry.Register<IAppointmentApiServiceClient, AppointmentApiServiceClient>();
		registry.Register<IWebClient<ISalesOrderAttachmentApiServiceAsyncClient>, SalesOrderAttachmentApiServiceClient>();		
		registry.Register<ISalesOrderAttachmentApiServiceAsyncClient, SalesOrderAttachmentApiServiceClient>();
		registry.Register<IWebClient<ISalesOrderAttachmentApiServiceClient>, SalesOrderAttachmentApiServiceClient>();		
		registry.Register<ISalesOrderAttachmentApiServiceClient, SalesOrderAttachmentApiServiceClient>();
		registry.Register<IWebClient<IGeneralTaskApiServiceAsyncClient>, GeneralTaskApiServiceClient>();		
		registry.Register<IGeneralTaskApiServiceAsyncClient, GeneralTaskApiServiceClient>();
		registry.Register<IWebClient<IGeneralTaskApiServiceClient>, GeneralTaskApiServiceClient>();		
		registry.Register<IGeneralTaskApiServiceClient, GeneralTaskApiServiceClient>();
		registry.Register<IWebClient<ISalesOrderProductRuleApiServiceAsyncClient>, SalesOrderProductRuleApiServiceClient>();		
		registry.Register<ISalesOrderProductRuleApiServiceAsyncClient, SalesOrderProductRuleApiServiceClient>();
		registry.Register<IWebClient<ISalesOrderProductRuleApiServiceClient>, SalesOrderProductRuleApiServiceClient>();		
		registry.Register<ISalesOrderProductRuleApiServiceClient, SalesOrderProductRuleApiServiceClient>();
		registry.Register<IWebClient<ISignatureInvitationApiServiceAsyncClient>, SignatureInvitationApiServiceClient>();		
		registry.Register<ISignatureInvitationApiServiceAsyncClient, SignatureInvitationApiServiceClient>();
		registry.Register<IWebClient<ISignatureInvitationApiServiceClient>, SignatureInvitationApiServiceClient>();		
		registry.Register<ISignatureInvitationApiServiceClient, SignatureInvitationApiServiceClient>();
		registry.Register<IWebClient<ITaskAssigneeOptionApiServiceAsyncClient>, TaskAssigneeOptionApiServiceClient>();		
		registry.Register<ITaskAssigneeOptionApiServiceAsyncClient, TaskAssigneeOptionApiServiceClient>();
		registry.Register<IWebClient<ITaskAssigneeOptionApiServiceClient>, TaskAssigneeOptionApiServiceClient>();		
		registry.Register<ITaskAssigneeOptionApiServiceClient, TaskAssigneeOptionApiServiceClient>();
		registry.Register<IWebClient<ITimeTrackerApiServiceAsyncClient>, TimeTrackerApiServiceClient>();		
		registry.Register<ITimeTrackerApiServiceAsyncClient, TimeTrackerApiServiceClient>();
		registry.Register<IWebClient<ITimeTrackerApiServiceClient>, TimeTrackerApiServiceClient>();		
		registry.Register<ITimeTrackerApiServiceClient, TimeTrackerApiServiceClient>();
		registry.Register<IWebClient<IRentalsAvailabilityApiServiceAsyncClient>, RentalsAvailabilityApiServiceClient>();		
		registry.Register<IRentalsAvailabilityApiServiceAsyncClient, RentalsAvailabilityApiServiceClient>();
		registry.Register<IWebClient<IRentalsAvailabilityApiServiceClient>, RentalsAvailabilityApiServiceClient>();		
		registry.Register<IRentalsAvailabilityApiServiceClient, RentalsAvailabilityApiServiceClient>();
		// SalesSubscriptionAttachmentApiServiceClient is registered before
		// SalesSubscriptionApiServiceClient, the reverse of the invoice groups, where the main
		// client comes first. Because no type is shared, this order has no effect on resolution.
		registry.Register<IWebClient<ISalesSubscriptionAttachmentApiServiceAsyncClient>, SalesSubscriptionAttachmentApiServiceClient>();		
		registry.Register<ISalesSubscriptionAttachmentApiServiceAsyncClient, SalesSubscriptionAttachmentApiServiceClient>();
		registry.Register<IWebClient<ISalesSubscriptionAttachmentApiServiceClient>, SalesSubscriptionAttachmentApiServiceClient>();		
		registry.Register<ISalesSubscriptionAttachmentApiServiceClient, SalesSubscriptionAttachmentApiServiceClient>();
		registry.Register<IWebClient<ISalesSubscriptionApiServiceAsyncClient>, SalesSubscriptionApiServiceClient>();		
		registry.Register<ISalesSubscriptionApiServiceAsyncClient, SalesSubscriptionApiServiceClient>();
		registry.Register<IWebClient<ISalesSubscriptionApiServiceClient>, SalesSubscriptionApiServiceClient>();		
		registry.Register<ISalesSubscriptionApiServiceClient, SalesSubscriptionApiServiceClient>();
		// The client in this group and RunSalesSubscriptionApiServiceClient after it keep the same
		// four-line shape. This group's class is mapped only under its own async and sync
		// interfaces and their IWebClient wrappers.
		registry.Register<IWebClient<IBillwerkImportApiServiceAsyncClient>, BillwerkImportApiServiceClient>();		
		registry.Register<IBillwerkImportApiServiceAsyncClient, BillwerkImportApiServiceClient>();
		registry.Register<IWebClient<IBillwerkImportApiServiceClient>, BillwerkImportApiServiceClient>();		
		registry.Register<IBillwerkImportApiServiceClient, BillwerkImportApiServiceClient>();
		registry.Register<IWebClient<IRunSalesSubscriptionApiServiceAsyncClient>, RunSalesSubscriptionApiServiceClient>();		
		registry.Register<IRunSalesSubscriptionApiServiceAsyncClient, RunSalesSubscriptionApiServiceClient>();
		registry.Register<IWebClient<IRunSalesSubscriptionApiServiceClient>, RunSalesSubscriptionApiServiceClient>();		
		registry.Register<IRunSalesSubscriptionApiServiceClient, RunSalesSubscriptionApiServiceClient>();
		registry.Register<IWebClient<IShippingApiServiceAsyncClient>, ShippingApiServiceClient>();		
		registry.Register<IShippingApiServiceAsyncClient, ShippingApiServiceClient>();
		registry.Register<IWebClient<IShippingApiServiceClient>, ShippingApiServiceClient>();		
		registry.Register<IShippingApiServiceClient, ShippingApiServiceClient>();
		// FinancialStockConsumptionAdjustmentApiServiceClient has the longest names in the method.
		// As with every group, all four lines must name the same class, or one service type would
		// silently resolve to a different client.
		registry.Register<IWebClient<IFinancialStockConsumptionAdjustmentApiServiceAsyncClient>, FinancialStockConsumptionAdjustmentApiServiceClient>();		
		registry.Register<IFinancialStockConsumptionAdjustmentApiServiceAsyncClient, FinancialStockConsumptionAdjustmentApiServiceClient>();
		registry.Register<IWebClient<IFinancialStockConsumptionAdjustmentApiServiceClient>, FinancialStockConsumptionAdjustmentApiServiceClient>();		
		registry.Register<IFinancialStockConsumptionAdjustmentApiServiceClient, FinancialStockConsumptionAdjustmentApiServiceClient>();
		registry.Register<IWebClient<ISupplierSeoPropertiesApiServiceAsyncClient>, SupplierSeoPropertiesApiServiceClient>();		
		registry.Register<ISupplierSeoPropertiesApiServiceAsyncClient, SupplierSeoPropertiesApiServiceClient>();
		registry.Register<IWebClient<ISupplierSeoPropertiesApiServiceClient>, SupplierSeoPropertiesApiServiceClient>();		
		registry.Register<ISupplierSeoPropertiesApiServiceClient, SupplierSeoPropertiesApiServiceClient>();
		// SurveyApiServiceClient and SurveyTypeApiServiceClient are two groups. Asking for
		// ISurveyTypeApiServiceClient yields SurveyTypeApiServiceClient, not the survey client.
		registry.Register<IWebClient<ISurveyApiServiceAsyncClient>, SurveyApiServiceClient>();		
		registry.Register<ISurveyApiServiceAsyncClient, SurveyApiServiceClient>();
		registry.Register<IWebClient<ISurveyApiServiceClient>, SurveyApiServiceClient>();		
		registry.Register<ISurveyApiServiceClient, SurveyApiServiceClient>();
		registry.Register<IWebClient<ISurveyTypeApiServiceAsyncClient>, SurveyTypeApiServiceClient>();		
		registry.Register<ISurveyTypeApiServiceAsyncClient, SurveyTypeApiServiceClient>();
		registry.Register<IWebClient<ISurveyTypeApiServiceClient>, SurveyTypeApiServiceClient>();		
		registry.Register<ISurveyTypeApiServiceClient, SurveyTypeApiServiceClient>();
		// This group closes the list. A new client can be added after it with the same four lines.
		// Because no group depends on another, placing it here or anywhere else in the method
		// gives the same mappings.
		registry.Register<IWebClient<IYamahaIntegrationApiServiceAsyncClient>, YamahaIntegrationApiServiceClient>();		
		registry.Register<IYamahaIntegrationApiServiceAsyncClient, YamahaIntegrationApiServiceClient>();
		registry.Register<IWebClient<IYamahaIntegrationApiServiceClient>, YamahaIntegrationApiServiceClient>();		
		// This sync-interface registration completes the last group. After it the method returns,
		// and this module adds nothing further to the registry.
		registry.Register<IYamahaIntegrationApiServiceClient, YamahaIntegrationApiServiceClient>();
	}
}
