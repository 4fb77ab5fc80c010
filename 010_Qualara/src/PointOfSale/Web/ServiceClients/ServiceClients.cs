/*
 * Declares the data shapes for point-of-sale service calls: model updates against toolbar layouts
 * and dashboards, requests, commands with and without typed results, a push payload, and plain
 * result and input models. None of the types hold logic; callers fill them through object
 * initializers, and the compiler rejects an initializer that omits a `required` member. The marker
 * interfaces (IModelUpdateContract<T>, IRequest, IIsStringUniqueRequest, ICommand,
 * ICommandWithResult<T>, IPushMessagePayload, IMultipartUploadCommand) tie each type to its kind
 * of call. Several create commands carry a ModelUpdates list of IModelUpdateContract<T> entries,
 * typed to the entity being created, so extra changes travel with the create.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Push;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Upload;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    /// <summary>
    /// Toolbar-button update carrying the same styling members as the two updates below, plus
    /// pricing and scope members. GlobalId is its only required member, so every other member may
    /// be left unset when the object is built.
    /// </summary>
    public class ChangeSetCostPriceAsSalesPriceSaleScreenToolbarButtonModelUpdate : IModelUpdateContract<SaleScreenToolbarLayout>
    {
        public Optional<decimal> AdditionalValueInPercent { get; set; }
        public Optional<bool> AskAdditionalValueInPercent { get; set; }
        /// <summary>
        /// Optional&lt;int?&gt; wraps a nullable int, so the wrapped value itself may be null. The
        /// same applies to the other Optional&lt;int?&gt; members here.
        /// </summary>
        public Optional<int?> BackgroundColor { get; set; }
        public Optional<string> CustomCaption { get; set; }
        public required Guid GlobalId { get; set; }
        public Optional<int?> IconMediaItemId { get; set; }
        public Optional<SaleScreenOperationScope> Scope { get; set; }
        public Optional<int?> TextColor { get; set; }
        public Optional<string> Tooltip { get; set; }
        public Optional<int?> WidthPercent { get; set; }
    }

    /// <summary>
    /// Same shape as the simple toolbar-button update below, plus AutoDiscard. GlobalId is again
    /// the only required member.
    /// </summary>
    public class ChangeShowNewSaleScreenToolbarButtonModelUpdate : IModelUpdateContract<SaleScreenToolbarLayout>
    {
        public Optional<bool> AutoDiscard { get; set; }
        public Optional<int?> BackgroundColor { get; set; }
        public Optional<string> CustomCaption { get; set; }
        public required Guid GlobalId { get; set; }
        public Optional<int?> IconMediaItemId { get; set; }
        public Optional<int?> TextColor { get; set; }
        public Optional<string> Tooltip { get; set; }
        public Optional<int?> WidthPercent { get; set; }
    }

    /// <summary>
    /// Holds only the styling members shared by the toolbar-button updates above, with GlobalId
    /// required.
    /// </summary>
    public class ChangeSimpleSaleScreenToolbarButtonModelUpdate : IModelUpdateContract<SaleScreenToolbarLayout>
    {
        public Optional<int?> BackgroundColor { get; set; }
        public Optional<string> CustomCaption { get; set; }
        public required Guid GlobalId { get; set; }
        public Optional<int?> IconMediaItemId { get; set; }
        public Optional<int?> TextColor { get; set; }
        public Optional<string> Tooltip { get; set; }
        public Optional<int?> WidthPercent { get; set; }
    }

    /// <summary>
    /// Has no required member, so an instance with nothing set can be built; unlike the toolbar
    /// updates, it carries no GlobalId.
    /// </summary>
    public class ChangeUiDashboardModelUpdate : IModelUpdateContract<UiDashboard>
    {
        public Optional<string> DisplayName { get; set; }
        public Optional<bool> ShowAsApplicationMenuItem { get; set; }
    }

    /// <summary>
    /// Only RelatedEntityId must be supplied; the array of existence kinds to check is optional.
    /// </summary>
    public class CheckActorHasPosDataRequest : IRequest
    {
        public Optional<PosDataExistenceKind[]> RelatedEntitiesToCheck { get; set; }
        public required int RelatedEntityId { get; set; }
    }

    public class CheckAnyPaymentTerminalEnabledForAgentProfileRequest : IRequest
    {
        public required int AgentProfileId { get; set; }
    }

    /// <summary>
    /// Has no members, so the request carries no data beyond its type.
    /// </summary>
    public class CheckBalanceReportLayoutsExistRequest : IRequest
    {
    }

    /// <summary>
    /// Implements IIsStringUniqueRequest rather than IRequest directly. Pattern must be supplied;
    /// the exclusion list and the organizational unit are optional.
    /// </summary>
    public class CheckCashRegisterCertificateSystemNameUniqueRequest : IIsStringUniqueRequest
    {
        public Optional<List<int>> IdsToExclude { get; set; }
        public Optional<int> OrganizationalUnitId { get; set; }
        public required string Pattern { get; set; }
    }

    /// <summary>
    /// Both the code and its kind are required, so neither can be omitted from the initializer.
    /// </summary>
    public class CheckPosSecurityCodeRequest : IRequest
    {
        public required string SecurityCode { get; set; }
        public required PosSecurityCodeKind SecurityCodeKind { get; set; }
    }

    /// <summary>
    /// Carries no parameters; its counterpart result follows.
    /// </summary>
    public class CheckPosStockConsumptionAdjustmentsRequest : IRequest
    {
    }

    /// <summary>
    /// PendingRequisitionsCount is a plain int with no initializer, so it reads 0 until set.
    /// </summary>
    public class CheckPosStockConsumptionAdjustmentsResult
    {
        public int PendingRequisitionsCount { get; set; }
    }

    /// <summary>
    /// Declares Unit as its result type through ICommandWithResult, whereas most commands in this
    /// file implement plain ICommand.
    /// </summary>
    public class ClearMobilePayStoreOrganizationalUnitCommand : ICommandWithResult<Unit>
    {
        public required int StoreId { get; set; }
    }

    /// <summary>
    /// OperationId here is a string, while the cash-register operation command below uses an int
    /// OperationId.
    /// </summary>
    public class CompleteCardReaderOperationCommand : ICommand
    {
        public Optional<string> CardIssuerName { get; set; }
        /// <summary>
        /// A plain bool that is neither required nor Optional, so it reads false when the
        /// initializer omits it.
        /// </summary>
        public bool IsSaleReceiptPrinted { get; set; }
        public required string LogMessage { get; set; }
        public required string OperationId { get; set; }
        public required string Receipt { get; set; }
        public Optional<SaleReceiptText> SaleReceiptText { get; set; }
        public Optional<bool> ShouldPrintAsOneReceipt { get; set; }
        public Optional<bool> ShouldPrintTerminalReceipt { get; set; }
        public Optional<decimal> SurchargeAmount { get; set; }
    }

    public class CompleteCashRegisterOperationCommand : ICommand
    {
        public required int OperationId { get; set; }
    }

    /// <summary>
    /// SaleId is the only required member; the agent profile, money-back kind and the
    /// SkipChangeUpdatedAt flag are optional.
    /// </summary>
    public class CompleteSaleCommand : ICommand
    {
        public Optional<int> AgentProfileId { get; set; }
        public required int SaleId { get; set; }
        public Optional<SaleMoneyBackKind> SaleMoneyBackKind { get; set; }
        public Optional<bool> SkipChangeUpdatedAt { get; set; }
    }

    public class ConfirmAbortCardReaderOperationCommand : ICommand
    {
        public required string OperationId { get; set; }
    }

    /// <summary>
    /// DecviceId is required together with AgentProfileId and ConnectionId; Reason is optional.
    /// </summary>
    public class ConnectToLocalAgentCommand : ICommand
    {
        public required int AgentProfileId { get; set; }
        public required string ConnectionId { get; set; }
        public required string DecviceId { get; set; }
        public Optional<string> Reason { get; set; }
    }

    /// <summary>
    /// ConvertTargetEntityId defaults to 0 and IsSuccess to false when not set.
    /// </summary>
    public class ConvertSaleResult
    {
        public int ConvertTargetEntityId { get; set; }
        public bool IsSuccess { get; set; }
        public ConvertSaleResultCode ResultCode { get; set; }
    }

    /// <summary>
    /// Same shape as the sales-order conversion command below: a required SaleId and an optional
    /// agent profile.
    /// </summary>
    public class ConvertSaleToInvoiceCommand : ICommand
    {
        public Optional<int> AgentProfileId { get; set; }
        public required int SaleId { get; set; }
    }

    public class ConvertSaleToSalesOrderCommand : ICommand
    {
        public Optional<int> AgentProfileId { get; set; }
        public required int SaleId { get; set; }
    }

    /// <summary>
    /// Both members are required strings; no decoding of Data happens in this type.
    /// </summary>
    public class CprCardScanCommand : ICommand
    {
        public required string AppInstanceId { get; set; }
        public required string Data { get; set; }
    }

    /// <summary>
    /// Push payload with no required members; its string members are null and BirthDate is null
    /// until assigned.
    /// </summary>
    public class CprCardScanMessagePayload : IPushMessagePayload
    {
        public string AddressLine { get; set; }
        public DateTimeOffset? BirthDate { get; set; }
        public string Data { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string PostalCode { get; set; }
    }

    /// <summary>
    /// Pairs a result code with an Error string that stays null unless set.
    /// </summary>
    public class CprCardScanResult
    {
        public CprCardScanResultCode Code { get; set; }
        public string Error { get; set; }
    }

    /// <summary>
    /// Returns an int through ICommandWithResult&lt;int&gt;; display name and organizational unit
    /// must both be given.
    /// </summary>
    public class CreateAgentInstanceCommand : ICommandWithResult<int>
    {
        public required string DisplayName { get; set; }
        public required int OrganizationalUnitId { get; set; }
    }

    public class CreateAgentProfileCommand : ICommandWithResult<int>
    {
        public required int AgentInstanceId { get; set; }
        public required string DisplayName { get; set; }
        /// <summary>
        /// Starts as an empty list so callers can append setting change-set updates without
        /// allocating one; a caller can still assign a different list or null.
        /// </summary>
        public List<IModelUpdateContract<ISettingChangeSet>> ModelUpdates { get; set; } = new List<IModelUpdateContract<ISettingChangeSet>>();
    }

    /// <summary>
    /// Plain input model with no interface and no required members. Nullable numeric fields are
    /// null, bools false and strings null until assigned.
    /// </summary>
    public class CreateAgentProfileModel
    {
        public int AgentInstanceId { get; set; }
        public CashRegister CashRegister { get; set; }
        public PaymentsFlatpayApiKind? FlatpayApiKind { get; set; }
        public int? FlatpayCompanyId { get; set; }
        public string FlatpayTerminalSerialNumber { get; set; }
        public bool IsBarcodeRecievingAllowed { get; set; }
        public MobilePayPos MobilePayPos { get; set; }
        public string MobilePayPosId { get; set; }
        public int? StripeAccountId { get; set; }
        public decimal? StripeAppFee { get; set; }
        public string StripeAppFeeAccountId { get; set; }
        public decimal? StripeAppFeeInPercentage { get; set; }
        public bool StripeIsSimulatorEnabled { get; set; }
        public bool StripeIsTapToPayEnabled { get; set; }
        public string StripeLocationId { get; set; }
        public string StripeTerminalId { get; set; }
        public string VippsMerchantCallbackQrGlobalId { get; set; }
        public int? VippsSalesUnitId { get; set; }
        public int? WorldlineIntegrationId { get; set; }
        public bool WorldlineIsApiVersion2Enabled { get; set; }
        public string WorldlineTerminalIpAddress { get; set; }
    }

    public class CreateApplicationNotesUiWidgetUpdate : IModelUpdateContract<UiDashboard>
    {
        /// <summary>
        /// The kind type is named with its full namespace, which keeps this member bound to the
        /// ApplicationBuilder type regardless of the usings above.
        /// </summary>
        public required Qualara.ApplicationBuilder.Web.ServiceClients.ApplicationNotesKind ApplicationNotesKind { get; set; }
        public required Guid UniqueId { get; set; }
    }

    public class CreateBundleItemPartModel
    {
        public string DisplayName { get; set; }
        public bool IsPrintNeeded { get; set; }
        public string ProductIdentifier { get; set; }
        public decimal QuantityPerUnit { get; set; }
        public StockItemReference StockItem { get; set; }
    }

    /// <summary>
    /// Implements both ICommand and IMultipartUploadCommand. It holds a Stream reference but does
    /// not implement IDisposable, so closing the stream is left to the code that created it.
    /// </summary>
    public class CreateCashRegisterCertificateCommand : ICommand, IMultipartUploadCommand
    {
        public required string CertificatePassword { get; set; }
        public required string DisplayName { get; set; }
        public required string FileName { get; set; }
        public required Stream FileRepresentation { get; set; }
        public required string SystemName { get; set; }
    }

    /// <summary>
    /// The ModelUpdates list is initialized empty, so only the four required members must appear in
    /// the initializer.
    /// </summary>
    public class CreateCashRegisterCommand : ICommandWithResult<int>
    {
        public required string DisplayName { get; set; }
        public required bool IsEnabled { get; set; }
        /// <summary>
        /// Typed to CashRegister updates, so only CashRegister model updates can be added.
        /// </summary>
        public List<IModelUpdateContract<CashRegister>> ModelUpdates { get; set; } = new List<IModelUpdateContract<CashRegister>>();
        public required string SettlementAccountingDraftIdentifier { get; set; }
    }

    /// <summary>
    /// The dashboard widget updates from here on share a required UniqueId; this one carries
    /// nothing else.
    /// </summary>
    public class CreateDataHealthCheckNotificationsUiWidgetUpdate : IModelUpdateContract<UiDashboard>
    {
        public required Guid UniqueId { get; set; }
    }

    public class CreateExternalUrlUiWidgetUpdate : IModelUpdateContract<UiDashboard>
    {
        public required string ExternalUrl { get; set; }
        public required Guid UniqueId { get; set; }
    }

    /// <summary>
    /// Only UniqueId is required; the list state id may be left unset.
    /// </summary>
    public class CreateFinancialTaskListUiWidgetUpdate : IModelUpdateContract<UiDashboard>
    {
        public Optional<int> UiListStateId { get; set; }
        public required Guid UniqueId { get; set; }
    }

    public class CreateHtmlUiWidgetUpdate : IModelUpdateContract<UiDashboard>
    {
        public required string HtmlContent { get; set; }
        public required Guid UniqueId { get; set; }
    }

    /// <summary>
    /// Result type is CreateLoyaltyPointsPaymentResultCode rather than an id; all three members are
    /// required.
    /// </summary>
    public class CreateLoyaltyPointsPaymentCommand : ICommandWithResult<CreateLoyaltyPointsPaymentResultCode>
    {
        public required PaymentOptionModel PaymentOption { get; set; }
        public required int PointsUsed { get; set; }
        public required int SaleId { get; set; }
    }

    /// <summary>
    /// Amount is a plain decimal, so it is 0 unless set; PaymentOption is required, VoucherNumber
    /// optional.
    /// </summary>
    public class CreateManualPaymentModel
    {
        public decimal Amount { get; set; }
        public required PaymentOptionModel PaymentOption { get; set; }
        public Optional<string> VoucherNumber { get; set; }
    }

    /// <summary>
    /// Its result type is CreateResult rather than an id or code.
    /// </summary>
    public class CreateMobilePayPosCommand : ICommandWithResult<CreateResult>
    {
        public Optional<string> BeaconId { get; set; }
        /// <summary>
        /// `required` only forces an assignment in the initializer; an empty list, or null, can
        /// still be passed.
        /// </summary>
        public required List<MobilePayBeaconType> BeaconTypes { get; set; }
        public required string MerchantPosId { get; set; }
        public required string Name { get; set; }
        public Optional<bool> RequirePaymentBeforeCheckIn { get; set; }
        public required int StoreId { get; set; }
    }

    public class CreateNotificationsUiWidgetUpdate : IModelUpdateContract<UiDashboard>
    {
        public required Guid UniqueId { get; set; }
    }

    /// <summary>
    /// Its ModelUpdates list is typed to OutgoingExpenseAttachment and starts empty.
    /// </summary>
    public class CreateOutgoingExpenseAttachmentCommand : ICommandWithResult<int>
    {
        public required string FileName { get; set; }
        public required int MediaItemId { get; set; }
        public Optional<string> MimeType { get; set; }
        public List<IModelUpdateContract<OutgoingExpenseAttachment>> ModelUpdates { get; set; } = new List<IModelUpdateContract<OutgoingExpenseAttachment>>();
        public required int OutgoingExpenseId { get; set; }
        public required string Title { get; set; }
    }

    /// <summary>
    /// Implements plain ICommand despite its create name, and takes the payment option as separate
    /// display and system name strings instead of a PaymentOptionModel.
    /// </summary>
    public class CreateOutgoingExpenseCommand : ICommand
    {
        public Optional<int> AgentProfileId { get; set; }
        public required decimal Amount { get; set; }
        public required int CashRegisterId { get; set; }
        public Optional<int> CustomContraAccountNumber { get; set; }
        public required string Description { get; set; }
        public required int OperatorId { get; set; }
        public required string PaymentOptionDisplayName { get; set; }
        public required string PaymentOptionSystemName { get; set; }
    }

    public class CreatePowerBiReportUiWidgetUpdate : IModelUpdateContract<UiDashboard>
    {
        public required string PowerBiReportSystemName { get; set; }
        public required Guid UniqueId { get; set; }
    }

    /// <summary>
    /// Layout and source kinds are required enum values, so each must be stated explicitly in the
    /// initializer.
    /// </summary>
    public class CreateProductDashboardTabCommand : ICommandWithResult<int>
    {
        public required ProductLayoutKind LayoutType { get; set; }
        public List<IModelUpdateContract<ProductDashboardTab>> ModelUpdates { get; set; } = new List<IModelUpdateContract<ProductDashboardTab>>();
        public required int OrganizationalUnitId { get; set; }
        public required ProductDashboardSourceKind SourceType { get; set; }
        public required string SystemName { get; set; }
    }

    public class CreateReportUiWidgetUpdate : IModelUpdateContract<UiDashboard>
    {
        public required string ReportSystemName { get; set; }
        public required Guid UniqueId { get; set; }
    }

    /// <summary>
    /// ShouldPrintInitialServiceDocumentsOnSaleComplete is a required bool, so callers must state
    /// false explicitly rather than rely on the default.
    /// </summary>
    public class CreateSaleBasedOnInvoiceCommand : ICommand
    {
        public required int AgentProfileId { get; set; }
        public required decimal Amount { get; set; }
        public required int InvoiceId { get; set; }
        public Optional<bool> IsAmountToPayImmutable { get; set; }
        public Optional<OperatorInfo> Operator { get; set; }
        public required bool ShouldPrintInitialServiceDocumentsOnSaleComplete { get; set; }
    }

    /// <summary>
    /// SaleId is int? and stays null when the result does not set it, even if IsSuccess is true.
    /// </summary>
    public class CreateSaleBasedOnInvoiceResult
    {
        public bool IsSuccess { get; set; }
        public CreateSaleBasedOnInvoiceResultCode ResultCode { get; set; }
        public int? SaleId { get; set; }
    }

    /// <summary>
    /// Only GeneralSaleData is required; payments, referenced charges, return items and sale items
    /// are each an optional read-only list.
    /// </summary>
    public class CreateSaleCommand : ICommand
    {
        public Optional<int> AgentProfileId { get; set; }
        public required SaleGeneralDataChangeSet GeneralSaleData { get; set; }
        public Optional<bool> IsPrintReceiptPrefferred { get; set; }
        public Optional<IReadOnlyList<CreateManualPaymentModel>> Payments { get; set; }
        public Optional<IReadOnlyList<CreateSaleReferencedChargeModel>> ReferencedCharges { get; set; }
        public Optional<IReadOnlyList<CreateSaleReturnItemModel>> ReturnItems { get; set; }
        public Optional<IReadOnlyList<CreateSaleItemModel>> SaleItems { get; set; }
    }

    /// <summary>
    /// Plain model whose ints default to 0 and whose SourceIdentifier is null until set.
    /// </summary>
    public class CreateSaleConvertSourceModel
    {
        public SaleConvertSourceKind ConvertSourceKind { get; set; }
        public int OperatorId { get; set; }
        public int SourceId { get; set; }
        public string SourceIdentifier { get; set; }
    }

    /// <summary>
    /// All four members are required, including the ForeignCurrencyDataModel.
    /// </summary>
    public class CreateSaleForeignCurrencyPaymentCommand : ICommand
    {
        public required decimal Amount { get; set; }
        public required ForeignCurrencyDataModel ForeignCurrencyData { get; set; }
        public required PaymentOptionModel PaymentOption { get; set; }
        public required int SaleId { get; set; }
    }

    /// <summary>
    /// Same inputs as a payment command plus GiftCardId, with CreateSaleGiftCardPaymentResultCode
    /// as its result type.
    /// </summary>
    public class CreateSaleGiftCardPaymentCommand : ICommandWithResult<CreateSaleGiftCardPaymentResultCode>
    {
        public required decimal Amount { get; set; }
        public required int GiftCardId { get; set; }
        public required PaymentOptionModel PaymentOption { get; set; }
        public required int SaleId { get; set; }
    }

    /// <summary>
    /// DisplayName, ProductIdentifier and StockItem are required. CostPrice and Location are
    /// optional, and Price and Quantity are plain decimals that read 0 when omitted.
    /// </summary>
    public class CreateSaleGroupingSourceModel
    {
        public Optional<decimal> CostPrice { get; set; }
        public required string DisplayName { get; set; }
        public bool IsPrintNeeded { get; set; }
        public Optional<SaleItemStockLocation> Location { get; set; }
        public decimal Price { get; set; }
        public required string ProductIdentifier { get; set; }
        /// <summary>
        /// ProductKind is named with its full Inventory namespace and is not required, so it keeps
        /// the enum's default when unset.
        /// </summary>
        public Qualara.Inventory.Web.ServiceClients.ProductKind ProductKind { get; set; }
        public decimal Quantity { get; set; }
        public required StockItemReference StockItem { get; set; }
    }

}
