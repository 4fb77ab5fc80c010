/*
 * Binds each accounting web service client class to the four keys a consumer may ask the container
 * for: IWebClient of the client's async interface, the async interface itself, IWebClient of its
 * blocking interface, and the blocking interface. Within every block of four lines, all four keys
 * name the same concrete class, so code that depends on either the async or the blocking contract
 * is served by that class. The bindings are made only when the host calls RegisterComponents with
 * its container registry. Nothing in this class resolves or builds a client itself.
 */
using Qualara.Core.Contract.App;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Accounting.Web.ServiceClients
{
	/// <summary>
	/// Holds no fields or state. Its one method only forwards type pairs to the registry it is
	/// handed, so calling it twice repeats the same registrations, with whatever effect that
	/// registry gives duplicates.
	/// </summary>
	internal class ModuleInit : IModuleRegistrar
	{
		/// <summary>
		/// The body is 55 blocks of four lines, and every block keeps the same order: the async
		/// IWebClient key, the async interface, the blocking IWebClient key, then the blocking
		/// interface. To add a client, write a new four-line block in that order. Leaving out a
		/// line leaves that key without a binding from this method.
		/// </summary>
		public void RegisterComponents(IQualaraAppContainerRegistry registry)
		{
			// First key of the block is the IWebClient wrapper of the async interface, bound to
			// AccountAttachmentApiServiceClient like the other three keys of this block.
			registry.Register<IWebClient<IAccountAttachmentApiServiceAsyncClient>, AccountAttachmentApiServiceClient>();
			// Second key is the async interface itself, for consumers that depend on the async
			// contract directly rather than on the IWebClient wrapper.
			registry.Register<IAccountAttachmentApiServiceAsyncClient, AccountAttachmentApiServiceClient>();
			// Third and fourth keys repeat the pattern for the blocking interface, again mapped to
			// the same concrete class.
			registry.Register<IWebClient<IAccountAttachmentApiServiceClient>, AccountAttachmentApiServiceClient>();
			registry.Register<IAccountAttachmentApiServiceClient, AccountAttachmentApiServiceClient>();
			// Same four keys for AccountGroupApiServiceClient, async interface pair first and
			// blocking interface pair second.
			registry.Register<IWebClient<IAccountGroupApiServiceAsyncClient>, AccountGroupApiServiceClient>();
			registry.Register<IAccountGroupApiServiceAsyncClient, AccountGroupApiServiceClient>();
			registry.Register<IWebClient<IAccountGroupApiServiceClient>, AccountGroupApiServiceClient>();
			registry.Register<IAccountGroupApiServiceClient, AccountGroupApiServiceClient>();
			// AccountingMetadataRecordApiServiceClient answers both its async and blocking
			// interfaces and their IWebClient wrappers.
			registry.Register<IWebClient<IAccountingMetadataRecordApiServiceAsyncClient>, AccountingMetadataRecordApiServiceClient>();
			registry.Register<IAccountingMetadataRecordApiServiceAsyncClient, AccountingMetadataRecordApiServiceClient>();
			registry.Register<IWebClient<IAccountingMetadataRecordApiServiceClient>, AccountingMetadataRecordApiServiceClient>();
			registry.Register<IAccountingMetadataRecordApiServiceClient, AccountingMetadataRecordApiServiceClient>();
			// AccountApiServiceClient block; renaming this class means editing all four lines,
			// since each names it.
			registry.Register<IWebClient<IAccountApiServiceAsyncClient>, AccountApiServiceClient>();
			registry.Register<IAccountApiServiceAsyncClient, AccountApiServiceClient>();
			registry.Register<IWebClient<IAccountApiServiceClient>, AccountApiServiceClient>();
			registry.Register<IAccountApiServiceClient, AccountApiServiceClient>();
			// AccountAuditApiServiceClient is bound under the IWebClient and plain forms of both
			// of its interfaces.
			registry.Register<IWebClient<IAccountAuditApiServiceAsyncClient>, AccountAuditApiServiceClient>();
			registry.Register<IAccountAuditApiServiceAsyncClient, AccountAuditApiServiceClient>();
			registry.Register<IWebClient<IAccountAuditApiServiceClient>, AccountAuditApiServiceClient>();
			registry.Register<IAccountAuditApiServiceClient, AccountAuditApiServiceClient>();
			// FinancialAccountApiServiceClient block, in the same async-then-blocking order as
			// every other block here.
			registry.Register<IWebClient<IFinancialAccountApiServiceAsyncClient>, FinancialAccountApiServiceClient>();
			registry.Register<IFinancialAccountApiServiceAsyncClient, FinancialAccountApiServiceClient>();
			registry.Register<IWebClient<IFinancialAccountApiServiceClient>, FinancialAccountApiServiceClient>();
			registry.Register<IFinancialAccountApiServiceClient, FinancialAccountApiServiceClient>();
			// ActorAccountingDataApiServiceClient serves all four keys; dropping one line leaves
			// that key without a binding from this method.
			registry.Register<IWebClient<IActorAccountingDataApiServiceAsyncClient>, ActorAccountingDataApiServiceClient>();
			registry.Register<IActorAccountingDataApiServiceAsyncClient, ActorAccountingDataApiServiceClient>();
			registry.Register<IWebClient<IActorAccountingDataApiServiceClient>, ActorAccountingDataApiServiceClient>();
			registry.Register<IActorAccountingDataApiServiceClient, ActorAccountingDataApiServiceClient>();
			// ActorFinancialSummaryApiServiceClient is registered under both of its interfaces and
			// their IWebClient forms.
			registry.Register<IWebClient<IActorFinancialSummaryApiServiceAsyncClient>, ActorFinancialSummaryApiServiceClient>();
			registry.Register<IActorFinancialSummaryApiServiceAsyncClient, ActorFinancialSummaryApiServiceClient>();
			registry.Register<IWebClient<IActorFinancialSummaryApiServiceClient>, ActorFinancialSummaryApiServiceClient>();
			registry.Register<IActorFinancialSummaryApiServiceClient, ActorFinancialSummaryApiServiceClient>();
			// AccountingActorApiServiceClient block, with one concrete class behind the async and
			// blocking contracts alike.
			registry.Register<IWebClient<IAccountingActorApiServiceAsyncClient>, AccountingActorApiServiceClient>();
			registry.Register<IAccountingActorApiServiceAsyncClient, AccountingActorApiServiceClient>();
			registry.Register<IWebClient<IAccountingActorApiServiceClient>, AccountingActorApiServiceClient>();
			registry.Register<IAccountingActorApiServiceClient, AccountingActorApiServiceClient>();
			// AiiaIntegrationApiServiceClient is bound under its four keys in the usual order.
			registry.Register<IWebClient<IAiiaIntegrationApiServiceAsyncClient>, AiiaIntegrationApiServiceClient>();
			registry.Register<IAiiaIntegrationApiServiceAsyncClient, AiiaIntegrationApiServiceClient>();
			registry.Register<IWebClient<IAiiaIntegrationApiServiceClient>, AiiaIntegrationApiServiceClient>();
			registry.Register<IAiiaIntegrationApiServiceClient, AiiaIntegrationApiServiceClient>();
			// AccountingAppendixAttachmentApiServiceClient block; both IWebClient keys and both
			// plain interface keys point at this class.
			registry.Register<IWebClient<IAccountingAppendixAttachmentApiServiceAsyncClient>, AccountingAppendixAttachmentApiServiceClient>();
			registry.Register<IAccountingAppendixAttachmentApiServiceAsyncClient, AccountingAppendixAttachmentApiServiceClient>();
			registry.Register<IWebClient<IAccountingAppendixAttachmentApiServiceClient>, AccountingAppendixAttachmentApiServiceClient>();
			registry.Register<IAccountingAppendixAttachmentApiServiceClient, AccountingAppendixAttachmentApiServiceClient>();
			// BCMicrosoftCloudIntegrationApiServiceClient gets the same four registrations as the
			// other clients.
			registry.Register<IWebClient<IBCMicrosoftCloudIntegrationApiServiceAsyncClient>, BCMicrosoftCloudIntegrationApiServiceClient>();
			registry.Register<IBCMicrosoftCloudIntegrationApiServiceAsyncClient, BCMicrosoftCloudIntegrationApiServiceClient>();
			registry.Register<IWebClient<IBCMicrosoftCloudIntegrationApiServiceClient>, BCMicrosoftCloudIntegrationApiServiceClient>();
			registry.Register<IBCMicrosoftCloudIntegrationApiServiceClient, BCMicrosoftCloudIntegrationApiServiceClient>();
			// CardIssuerApiServiceClient block, async pair first and blocking pair second.
			registry.Register<IWebClient<ICardIssuerApiServiceAsyncClient>, CardIssuerApiServiceClient>();
			registry.Register<ICardIssuerApiServiceAsyncClient, CardIssuerApiServiceClient>();
			registry.Register<IWebClient<ICardIssuerApiServiceClient>, CardIssuerApiServiceClient>();
			registry.Register<ICardIssuerApiServiceClient, CardIssuerApiServiceClient>();
			// AccountingBatchApiServiceClient is mapped from any of its four keys through these
			// lines.
			registry.Register<IWebClient<IAccountingBatchApiServiceAsyncClient>, AccountingBatchApiServiceClient>();
			registry.Register<IAccountingBatchApiServiceAsyncClient, AccountingBatchApiServiceClient>();
			registry.Register<IWebClient<IAccountingBatchApiServiceClient>, AccountingBatchApiServiceClient>();
			registry.Register<IAccountingBatchApiServiceClient, AccountingBatchApiServiceClient>();
			// CreditorCategoryApiServiceClient block; the next block registers the separate
			// CreditorCategorySupportApiServiceClient class.
			registry.Register<IWebClient<ICreditorCategoryApiServiceAsyncClient>, CreditorCategoryApiServiceClient>();
			registry.Register<ICreditorCategoryApiServiceAsyncClient, CreditorCategoryApiServiceClient>();
			registry.Register<IWebClient<ICreditorCategoryApiServiceClient>, CreditorCategoryApiServiceClient>();
			registry.Register<ICreditorCategoryApiServiceClient, CreditorCategoryApiServiceClient>();
			// CreditorCategorySupportApiServiceClient is bound under its own four interface keys,
			// distinct from the block above.
			registry.Register<IWebClient<ICreditorCategorySupportApiServiceAsyncClient>, CreditorCategorySupportApiServiceClient>();
			registry.Register<ICreditorCategorySupportApiServiceAsyncClient, CreditorCategorySupportApiServiceClient>();
			registry.Register<IWebClient<ICreditorCategorySupportApiServiceClient>, CreditorCategorySupportApiServiceClient>();
			registry.Register<ICreditorCategorySupportApiServiceClient, CreditorCategorySupportApiServiceClient>();
			// CurrencyConvertApiServiceClient block; CurrencyApiServiceClient is a different
			// class, registered further down.
			registry.Register<IWebClient<ICurrencyConvertApiServiceAsyncClient>, CurrencyConvertApiServiceClient>();
			registry.Register<ICurrencyConvertApiServiceAsyncClient, CurrencyConvertApiServiceClient>();
			registry.Register<IWebClient<ICurrencyConvertApiServiceClient>, CurrencyConvertApiServiceClient>();
			registry.Register<ICurrencyConvertApiServiceClient, CurrencyConvertApiServiceClient>();
			// AccountingDataExistenceApiServiceClient is bound under both of its interfaces and
			// the IWebClient form of each.
			registry.Register<IWebClient<IAccountingDataExistenceApiServiceAsyncClient>, AccountingDataExistenceApiServiceClient>();
			registry.Register<IAccountingDataExistenceApiServiceAsyncClient, AccountingDataExistenceApiServiceClient>();
			registry.Register<IWebClient<IAccountingDataExistenceApiServiceClient>, AccountingDataExistenceApiServiceClient>();
			registry.Register<IAccountingDataExistenceApiServiceClient, AccountingDataExistenceApiServiceClient>();
			// DebtorCategoryApiServiceClient block, laid out the same way as the creditor category
			// block above.
			registry.Register<IWebClient<IDebtorCategoryApiServiceAsyncClient>, DebtorCategoryApiServiceClient>();
			registry.Register<IDebtorCategoryApiServiceAsyncClient, DebtorCategoryApiServiceClient>();
			registry.Register<IWebClient<IDebtorCategoryApiServiceClient>, DebtorCategoryApiServiceClient>();
			registry.Register<IDebtorCategoryApiServiceClient, DebtorCategoryApiServiceClient>();
			// EconomicIntegrationApiServiceClient gets the standard four registrations.
			registry.Register<IWebClient<IEconomicIntegrationApiServiceAsyncClient>, EconomicIntegrationApiServiceClient>();
			registry.Register<IEconomicIntegrationApiServiceAsyncClient, EconomicIntegrationApiServiceClient>();
			registry.Register<IWebClient<IEconomicIntegrationApiServiceClient>, EconomicIntegrationApiServiceClient>();
			registry.Register<IEconomicIntegrationApiServiceClient, EconomicIntegrationApiServiceClient>();
			// EndOfYearApiServiceClient block, the async interface pair followed by the blocking
			// interface pair.
			registry.Register<IWebClient<IEndOfYearApiServiceAsyncClient>, EndOfYearApiServiceClient>();
			registry.Register<IEndOfYearApiServiceAsyncClient, EndOfYearApiServiceClient>();
			registry.Register<IWebClient<IEndOfYearApiServiceClient>, EndOfYearApiServiceClient>();
			registry.Register<IEndOfYearApiServiceClient, EndOfYearApiServiceClient>();
			// ExchangeRateApiServiceClient is bound under its four keys.
			registry.Register<IWebClient<IExchangeRateApiServiceAsyncClient>, ExchangeRateApiServiceClient>();
			registry.Register<IExchangeRateApiServiceAsyncClient, ExchangeRateApiServiceClient>();
			registry.Register<IWebClient<IExchangeRateApiServiceClient>, ExchangeRateApiServiceClient>();
			registry.Register<IExchangeRateApiServiceClient, ExchangeRateApiServiceClient>();
			// FinancialAccountBudgetApiServiceClient block; it is distinct from
			// FinancialAccountApiServiceClient, which has its own block above.
			registry.Register<IWebClient<IFinancialAccountBudgetApiServiceAsyncClient>, FinancialAccountBudgetApiServiceClient>();
			registry.Register<IFinancialAccountBudgetApiServiceAsyncClient, FinancialAccountBudgetApiServiceClient>();
			registry.Register<IWebClient<IFinancialAccountBudgetApiServiceClient>, FinancialAccountBudgetApiServiceClient>();
			registry.Register<IFinancialAccountBudgetApiServiceClient, FinancialAccountBudgetApiServiceClient>();
			// FinancialEntryApiServiceClient is bound under all four keys;
			// FinancialEntryTypeApiServiceClient follows later with its own block.
			registry.Register<IWebClient<IFinancialEntryApiServiceAsyncClient>, FinancialEntryApiServiceClient>();
			registry.Register<IFinancialEntryApiServiceAsyncClient, FinancialEntryApiServiceClient>();
			registry.Register<IWebClient<IFinancialEntryApiServiceClient>, FinancialEntryApiServiceClient>();
			registry.Register<IFinancialEntryApiServiceClient, FinancialEntryApiServiceClient>();
			// AccountingGlobalSettingsApiServiceClient block in the usual four-line order.
			registry.Register<IWebClient<IAccountingGlobalSettingsApiServiceAsyncClient>, AccountingGlobalSettingsApiServiceClient>();
			registry.Register<IAccountingGlobalSettingsApiServiceAsyncClient, AccountingGlobalSettingsApiServiceClient>();
			registry.Register<IWebClient<IAccountingGlobalSettingsApiServiceClient>, AccountingGlobalSettingsApiServiceClient>();
			registry.Register<IAccountingGlobalSettingsApiServiceClient, AccountingGlobalSettingsApiServiceClient>();
			// ImportAccountingApiServiceClient is registered for its async and blocking interfaces
			// and their IWebClient wrappers.
			registry.Register<IWebClient<IImportAccountingApiServiceAsyncClient>, ImportAccountingApiServiceClient>();
			registry.Register<IImportAccountingApiServiceAsyncClient, ImportAccountingApiServiceClient>();
			registry.Register<IWebClient<IImportAccountingApiServiceClient>, ImportAccountingApiServiceClient>();
			registry.Register<IImportAccountingApiServiceClient, ImportAccountingApiServiceClient>();
			// InterestCalculationApiServiceClient gets its four registrations, with one class
			// behind every key of the block.
			registry.Register<IWebClient<IInterestCalculationApiServiceAsyncClient>, InterestCalculationApiServiceClient>();
			registry.Register<IInterestCalculationApiServiceAsyncClient, InterestCalculationApiServiceClient>();
			registry.Register<IWebClient<IInterestCalculationApiServiceClient>, InterestCalculationApiServiceClient>();
			registry.Register<IInterestCalculationApiServiceClient, InterestCalculationApiServiceClient>();
			// InventioItIntegrationApiServiceClient block, the same pattern as the other
			// integration clients.
			registry.Register<IWebClient<IInventioItIntegrationApiServiceAsyncClient>, InventioItIntegrationApiServiceClient>();
			registry.Register<IInventioItIntegrationApiServiceAsyncClient, InventioItIntegrationApiServiceClient>();
			registry.Register<IWebClient<IInventioItIntegrationApiServiceClient>, InventioItIntegrationApiServiceClient>();
			registry.Register<IInventioItIntegrationApiServiceClient, InventioItIntegrationApiServiceClient>();
			// AccountingNumberSeriesApiServiceClient block; the next block binds the separate
			// AccountingCommonNumberSeriesApiServiceClient.
			registry.Register<IWebClient<IAccountingNumberSeriesApiServiceAsyncClient>, AccountingNumberSeriesApiServiceClient>();
			registry.Register<IAccountingNumberSeriesApiServiceAsyncClient, AccountingNumberSeriesApiServiceClient>();
			registry.Register<IWebClient<IAccountingNumberSeriesApiServiceClient>, AccountingNumberSeriesApiServiceClient>();
			registry.Register<IAccountingNumberSeriesApiServiceClient, AccountingNumberSeriesApiServiceClient>();
			// AccountingCommonNumberSeriesApiServiceClient is bound under its own four keys.
			registry.Register<IWebClient<IAccountingCommonNumberSeriesApiServiceAsyncClient>, AccountingCommonNumberSeriesApiServiceClient>();
			registry.Register<IAccountingCommonNumberSeriesApiServiceAsyncClient, AccountingCommonNumberSeriesApiServiceClient>();
			registry.Register<IWebClient<IAccountingCommonNumberSeriesApiServiceClient>, AccountingCommonNumberSeriesApiServiceClient>();
			registry.Register<IAccountingCommonNumberSeriesApiServiceClient, AccountingCommonNumberSeriesApiServiceClient>();
			// IncomingPaymentOptionApiServiceClient block; the outgoing counterpart follows
			// immediately after.
			registry.Register<IWebClient<IIncomingPaymentOptionApiServiceAsyncClient>, IncomingPaymentOptionApiServiceClient>();
			registry.Register<IIncomingPaymentOptionApiServiceAsyncClient, IncomingPaymentOptionApiServiceClient>();
			registry.Register<IWebClient<IIncomingPaymentOptionApiServiceClient>, IncomingPaymentOptionApiServiceClient>();
			registry.Register<IIncomingPaymentOptionApiServiceClient, IncomingPaymentOptionApiServiceClient>();
			// OutgoingPaymentOptionApiServiceClient is bound under both its interfaces and their
			// IWebClient forms.
			registry.Register<IWebClient<IOutgoingPaymentOptionApiServiceAsyncClient>, OutgoingPaymentOptionApiServiceClient>();
			registry.Register<IOutgoingPaymentOptionApiServiceAsyncClient, OutgoingPaymentOptionApiServiceClient>();
			registry.Register<IWebClient<IOutgoingPaymentOptionApiServiceClient>, OutgoingPaymentOptionApiServiceClient>();
			registry.Register<IOutgoingPaymentOptionApiServiceClient, OutgoingPaymentOptionApiServiceClient>();
			// PaymentTermApiServiceClient block in the standard order.
			registry.Register<IWebClient<IPaymentTermApiServiceAsyncClient>, PaymentTermApiServiceClient>();
			registry.Register<IPaymentTermApiServiceAsyncClient, PaymentTermApiServiceClient>();
			registry.Register<IWebClient<IPaymentTermApiServiceClient>, PaymentTermApiServiceClient>();
			registry.Register<IPaymentTermApiServiceClient, PaymentTermApiServiceClient>();
			// ProductInstanceEconomyApiServiceClient is registered under all four of its keys.
			registry.Register<IWebClient<IProductInstanceEconomyApiServiceAsyncClient>, ProductInstanceEconomyApiServiceClient>();
			registry.Register<IProductInstanceEconomyApiServiceAsyncClient, ProductInstanceEconomyApiServiceClient>();
			registry.Register<IWebClient<IProductInstanceEconomyApiServiceClient>, ProductInstanceEconomyApiServiceClient>();
			registry.Register<IProductInstanceEconomyApiServiceClient, ProductInstanceEconomyApiServiceClient>();
			// ReceiptApiServiceClient block, async pair then blocking pair.
			registry.Register<IWebClient<IReceiptApiServiceAsyncClient>, ReceiptApiServiceClient>();
			registry.Register<IReceiptApiServiceAsyncClient, ReceiptApiServiceClient>();
			registry.Register<IWebClient<IReceiptApiServiceClient>, ReceiptApiServiceClient>();
			registry.Register<IReceiptApiServiceClient, ReceiptApiServiceClient>();
			// RecurringAppendixApiServiceClient block; AppendixApiServiceClient is a separate
			// class, registered further down.
			registry.Register<IWebClient<IRecurringAppendixApiServiceAsyncClient>, RecurringAppendixApiServiceClient>();
			registry.Register<IRecurringAppendixApiServiceAsyncClient, RecurringAppendixApiServiceClient>();
			registry.Register<IWebClient<IRecurringAppendixApiServiceClient>, RecurringAppendixApiServiceClient>();
			registry.Register<IRecurringAppendixApiServiceClient, RecurringAppendixApiServiceClient>();
			// ReminderOperationApiServiceClient is bound under its four keys;
			// ReminderSetupApiServiceClient has the next block.
			registry.Register<IWebClient<IReminderOperationApiServiceAsyncClient>, ReminderOperationApiServiceClient>();
			registry.Register<IReminderOperationApiServiceAsyncClient, ReminderOperationApiServiceClient>();
			registry.Register<IWebClient<IReminderOperationApiServiceClient>, ReminderOperationApiServiceClient>();
			registry.Register<IReminderOperationApiServiceClient, ReminderOperationApiServiceClient>();
			// ReminderSetupApiServiceClient block in the same four-line order.
			registry.Register<IWebClient<IReminderSetupApiServiceAsyncClient>, ReminderSetupApiServiceClient>();
			registry.Register<IReminderSetupApiServiceAsyncClient, ReminderSetupApiServiceClient>();
			registry.Register<IWebClient<IReminderSetupApiServiceClient>, ReminderSetupApiServiceClient>();
			registry.Register<IReminderSetupApiServiceClient, ReminderSetupApiServiceClient>();
			// AccountingSafTApiServiceClient is registered for both of its interfaces and each
			// IWebClient wrapper.
			registry.Register<IWebClient<IAccountingSafTApiServiceAsyncClient>, AccountingSafTApiServiceClient>();
			registry.Register<IAccountingSafTApiServiceAsyncClient, AccountingSafTApiServiceClient>();
			registry.Register<IWebClient<IAccountingSafTApiServiceClient>, AccountingSafTApiServiceClient>();
			registry.Register<IAccountingSafTApiServiceClient, AccountingSafTApiServiceClient>();
			// AccountingOrganizationalUnitMirrorsApiServiceClient block, with the same four keys
			// as every other client here.
			registry.Register<IWebClient<IAccountingOrganizationalUnitMirrorsApiServiceAsyncClient>, AccountingOrganizationalUnitMirrorsApiServiceClient>();
			registry.Register<IAccountingOrganizationalUnitMirrorsApiServiceAsyncClient, AccountingOrganizationalUnitMirrorsApiServiceClient>();
			registry.Register<IWebClient<IAccountingOrganizationalUnitMirrorsApiServiceClient>, AccountingOrganizationalUnitMirrorsApiServiceClient>();
			registry.Register<IAccountingOrganizationalUnitMirrorsApiServiceClient, AccountingOrganizationalUnitMirrorsApiServiceClient>();
			// AppendixApiServiceClient is bound under its four keys.
			registry.Register<IWebClient<IAppendixApiServiceAsyncClient>, AppendixApiServiceClient>();
			registry.Register<IAppendixApiServiceAsyncClient, AppendixApiServiceClient>();
			registry.Register<IWebClient<IAppendixApiServiceClient>, AppendixApiServiceClient>();
			registry.Register<IAppendixApiServiceClient, AppendixApiServiceClient>();
			// CurrencyApiServiceClient block, separate from CurrencyConvertApiServiceClient above.
			registry.Register<IWebClient<ICurrencyApiServiceAsyncClient>, CurrencyApiServiceClient>();
			registry.Register<ICurrencyApiServiceAsyncClient, CurrencyApiServiceClient>();
			registry.Register<IWebClient<ICurrencyApiServiceClient>, CurrencyApiServiceClient>();
			registry.Register<ICurrencyApiServiceClient, CurrencyApiServiceClient>();
			// DraftEntryApiServiceClient is registered under both of its interfaces and their
			// IWebClient forms.
			registry.Register<IWebClient<IDraftEntryApiServiceAsyncClient>, DraftEntryApiServiceClient>();
			registry.Register<IDraftEntryApiServiceAsyncClient, DraftEntryApiServiceClient>();
			registry.Register<IWebClient<IDraftEntryApiServiceClient>, DraftEntryApiServiceClient>();
			registry.Register<IDraftEntryApiServiceClient, DraftEntryApiServiceClient>();
			// BookingOperationApiServiceClient block in the usual async-then-blocking order.
			registry.Register<IWebClient<IBookingOperationApiServiceAsyncClient>, BookingOperationApiServiceClient>();
			registry.Register<IBookingOperationApiServiceAsyncClient, BookingOperationApiServiceClient>();
			registry.Register<IWebClient<IBookingOperationApiServiceClient>, BookingOperationApiServiceClient>();
			registry.Register<IBookingOperationApiServiceClient, BookingOperationApiServiceClient>();
			// DraftApiServiceClient block; DraftSourceApiServiceClient and
			// DraftTypeApiServiceClient follow as separate classes with blocks of their own.
			registry.Register<IWebClient<IDraftApiServiceAsyncClient>, DraftApiServiceClient>();
			registry.Register<IDraftApiServiceAsyncClient, DraftApiServiceClient>();
			registry.Register<IWebClient<IDraftApiServiceClient>, DraftApiServiceClient>();
			registry.Register<IDraftApiServiceClient, DraftApiServiceClient>();
			// DraftSourceApiServiceClient is bound under its four keys.
			registry.Register<IWebClient<IDraftSourceApiServiceAsyncClient>, DraftSourceApiServiceClient>();
			registry.Register<IDraftSourceApiServiceAsyncClient, DraftSourceApiServiceClient>();
			registry.Register<IWebClient<IDraftSourceApiServiceClient>, DraftSourceApiServiceClient>();
			registry.Register<IDraftSourceApiServiceClient, DraftSourceApiServiceClient>();
			// DraftTypeApiServiceClient block, with one class behind all four keys.
			registry.Register<IWebClient<IDraftTypeApiServiceAsyncClient>, DraftTypeApiServiceClient>();
			registry.Register<IDraftTypeApiServiceAsyncClient, DraftTypeApiServiceClient>();
			registry.Register<IWebClient<IDraftTypeApiServiceClient>, DraftTypeApiServiceClient>();
			registry.Register<IDraftTypeApiServiceClient, DraftTypeApiServiceClient>();
			// FinancialEntryTypeApiServiceClient is registered for its async and blocking
			// interfaces and both IWebClient wrappers.
			registry.Register<IWebClient<IFinancialEntryTypeApiServiceAsyncClient>, FinancialEntryTypeApiServiceClient>();
			registry.Register<IFinancialEntryTypeApiServiceAsyncClient, FinancialEntryTypeApiServiceClient>();
			registry.Register<IWebClient<IFinancialEntryTypeApiServiceClient>, FinancialEntryTypeApiServiceClient>();
			registry.Register<IFinancialEntryTypeApiServiceClient, FinancialEntryTypeApiServiceClient>();
			// FinancialPeriodApiServiceClient block in the standard order.
			registry.Register<IWebClient<IFinancialPeriodApiServiceAsyncClient>, FinancialPeriodApiServiceClient>();
			registry.Register<IFinancialPeriodApiServiceAsyncClient, FinancialPeriodApiServiceClient>();
			registry.Register<IWebClient<IFinancialPeriodApiServiceClient>, FinancialPeriodApiServiceClient>();
			registry.Register<IFinancialPeriodApiServiceClient, FinancialPeriodApiServiceClient>();
			// FinancialSetupApiServiceClient is bound under all four of its keys.
			registry.Register<IWebClient<IFinancialSetupApiServiceAsyncClient>, FinancialSetupApiServiceClient>();
			registry.Register<IFinancialSetupApiServiceAsyncClient, FinancialSetupApiServiceClient>();
			registry.Register<IWebClient<IFinancialSetupApiServiceClient>, FinancialSetupApiServiceClient>();
			registry.Register<IFinancialSetupApiServiceClient, FinancialSetupApiServiceClient>();
			// EntrySettlementApiServiceClient block; VatSettlementApiServiceClient is a different
			// class, registered below.
			registry.Register<IWebClient<IEntrySettlementApiServiceAsyncClient>, EntrySettlementApiServiceClient>();
			registry.Register<IEntrySettlementApiServiceAsyncClient, EntrySettlementApiServiceClient>();
			registry.Register<IWebClient<IEntrySettlementApiServiceClient>, EntrySettlementApiServiceClient>();
			registry.Register<IEntrySettlementApiServiceClient, EntrySettlementApiServiceClient>();
			// StandardAccountApiServiceClient is registered under its four keys.
			registry.Register<IWebClient<IStandardAccountApiServiceAsyncClient>, StandardAccountApiServiceClient>();
			registry.Register<IStandardAccountApiServiceAsyncClient, StandardAccountApiServiceClient>();
			registry.Register<IWebClient<IStandardAccountApiServiceClient>, StandardAccountApiServiceClient>();
			registry.Register<IStandardAccountApiServiceClient, StandardAccountApiServiceClient>();
			// StandardVatTypeApiServiceClient block; VatTypeApiServiceClient, a separate class,
			// closes the list.
			registry.Register<IWebClient<IStandardVatTypeApiServiceAsyncClient>, StandardVatTypeApiServiceClient>();
			registry.Register<IStandardVatTypeApiServiceAsyncClient, StandardVatTypeApiServiceClient>();
			registry.Register<IWebClient<IStandardVatTypeApiServiceClient>, StandardVatTypeApiServiceClient>();
			registry.Register<IStandardVatTypeApiServiceClient, StandardVatTypeApiServiceClient>();
			// VatSettlementApiServiceClient is bound under both its interfaces and their
			// IWebClient forms.
			registry.Register<IWebClient<IVatSettlementApiServiceAsyncClient>, VatSettlementApiServiceClient>();
			registry.Register<IVatSettlementApiServiceAsyncClient, VatSettlementApiServiceClient>();
			registry.Register<IWebClient<IVatSettlementApiServiceClient>, VatSettlementApiServiceClient>();
			registry.Register<IVatSettlementApiServiceClient, VatSettlementApiServiceClient>();
			// VatTypeApiServiceClient block, the last registrations this method makes.
			registry.Register<IWebClient<IVatTypeApiServiceAsyncClient>, VatTypeApiServiceClient>();
			registry.Register<IVatTypeApiServiceAsyncClient, VatTypeApiServiceClient>();
			registry.Register<IWebClient<IVatTypeApiServiceClient>, VatTypeApiServiceClient>();
			registry.Register<IVatTypeApiServiceClient, VatTypeApiServiceClient>();
		}
	}
}
