/*
 * Declares data-only types with no behaviour of their own. There are commands implementing
 * ICommand or ICommandWithResult<T>, where T is the result type the command reports, and push
 * message payloads implementing IPushMessagePayload. There are also model updates implementing
 * IModelUpdateContract<T>, paged results implementing IPageResult<T>, and record-like shapes
 * tagged with DebuggerDisplay. The only logic is constructors that start collection members as
 * empty lists. Members marked required must be set in every object initializer or the code does
 * not compile, while many others are wrapped in Optional<T>. Several types mirror each other's
 * fields, such as commands and push payloads, or result items and snapshot items.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

using System;
using System.Collections.Generic;
using System.Diagnostics;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Push;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Inventory.Web.ServiceClients;

/// <summary>
/// Only FinancialData and InventoryData are required here. Amount, Price and Quantity are plain
/// decimals, so an initializer that omits them leaves them at 0 rather than failing to compile.
/// </summary>
public class CreateSaleItemModel
{
    public Optional<IList<AddSaleItemExchangeLabelModel>> AddExchangeLabelModels { get; set; }

    public decimal Amount { get; set; }

    public Optional<IList<CreateBundleItemPartModel>> BundleItemParts { get; set; }

    public Optional<SaleItemCalculatedDiscountsChangeSet> CalculatedDiscounts { get; set; }

    public Optional<SaleItemConvertSourceModel> ConvertSource { get; set; }

    /// <summary>
    /// The wrapped type is int?, so a null id can be carried inside the Optional. The
    /// ExchangeLabelId on CreateSaleReturnItemModel wraps a plain int and cannot hold null.
    /// </summary>
    public Optional<int?> ExchangeLabelId { get; set; }

    public required SaleItemFinancialDataModel FinancialData { get; set; }

    public Optional<IList<CreateSaleGroupingSourceModel>> GroupingSources { get; set; }

    public required SaleItemInventoryData InventoryData { get; set; }

    public Optional<bool> IsLimitExceeded { get; set; }

    public Optional<SaleItemStockLocation> Location { get; set; }

    public decimal Price { get; set; }

    public decimal Quantity { get; set; }

    public Optional<PosRelatedItemDataModel> RelatedItemData { get; set; }

    public Optional<decimal> SuggestedNetPrice { get; set; }

    /// <summary>
    /// As with ExchangeLabelId, the enum is nullable inside the Optional wrapper, so a null kind is
    /// a distinct value from the wrapper itself.
    /// </summary>
    public Optional<SuggestedNetPriceBehaviorKind?> SuggestedNetPriceBehaviorKind { get; set; }

    public Optional<IList<CreateSaleSupplementModel>> Supplements { get; set; }

    public Optional<Guid> Uuid { get; set; }
}

/// <summary>
/// AmountToPay, RemainingAmount and TotalAmount are three independent decimals; nothing in this
/// type checks that, for example, AmountToPay stays within RemainingAmount.
/// </summary>
public class CreateSaleReferencedChargeModel
{
    public decimal AmountToPay { get; set; }

    public int ExternalId { get; set; }

    public Optional<string> Identifier { get; set; }

    public Optional<bool> IsAmountToPayImmutable { get; set; }

    public Optional<bool> IsPrintNeeded { get; set; }

    public SaleReferencedChargeKind Kind { get; set; }

    public Optional<bool> PrintInitialServiceDocumentsOnSaleComplete { get; set; }

    public decimal RemainingAmount { get; set; }

    public decimal TotalAmount { get; set; }
}

/// <summary>
/// Every member is required, and the command's declared result type is
/// CreateRefundCouponPaymentResultCode.
/// </summary>
public class CreateSaleRefundCouponPaymentCommand : ICommandWithResult<CreateRefundCouponPaymentResultCode>
{
    public required decimal Amount { get; set; }

    public required PaymentOptionModel PaymentOption { get; set; }

    public required int RefundCouponId { get; set; }

    public required int SaleId { get; set; }
}

/// <summary>
/// SaleId is nullable, and IsSuccess is a separate flag from ResultCode; this type does not derive
/// either one from the other.
/// </summary>
public class CreateSaleResult
{
    public bool IsSuccess { get; set; }

    public CreateSaleResultCode ResultCode { get; set; }

    public int? SaleId { get; set; }
}

/// <summary>
/// Shares most members with CreateSaleItemModel, and adds claim data, a product-instance purchase
/// flag and OriginalSaleItemId with its calculated net price. It lacks the exchange-label list,
/// calculated discounts and suggested-net-price members.
/// </summary>
public class CreateSaleReturnItemModel
{
    public decimal Amount { get; set; }

    public Optional<IList<CreateBundleItemPartModel>> BundleItemParts { get; set; }

    public Optional<ChangeSaleReturnItemClaimDataModel> ClaimDataModel { get; set; }

    public Optional<SaleItemConvertSourceModel> ConvertSource { get; set; }

    public Optional<int> ExchangeLabelId { get; set; }

    public required SaleItemFinancialDataModel FinancialData { get; set; }

    public Optional<IList<CreateSaleGroupingSourceModel>> GroupingSources { get; set; }

    public required SaleItemInventoryData InventoryData { get; set; }

    public Optional<bool> IsLimitExceeded { get; set; }

    public Optional<bool> IsProductInstancePurchase { get; set; }

    public Optional<SaleItemStockLocation> Location { get; set; }

    public Optional<decimal> OriginalSaleItemCalculatedNetPrice { get; set; }

    public Optional<int> OriginalSaleItemId { get; set; }

    public decimal Price { get; set; }

    public decimal Quantity { get; set; }

    public Optional<PosRelatedItemDataModel> RelatedItemData { get; set; }

    public Optional<IList<CreateSaleSupplementModel>> Supplements { get; set; }

    public Optional<Guid> Uuid { get; set; }
}

/// <summary>
/// The layout is sent as a required list of IModelUpdateContract&lt;SaleScreenButtonLayout&gt;
/// entries, so the list must be assigned even when it holds no updates.
/// </summary>
public class CreateSaleScreenButtonLayoutCommand : ICommand
{
    public required bool IsNumericKeyboardVisible { get; set; }

    public required IList<IModelUpdateContract<SaleScreenButtonLayout>> ModelUpdates { get; set; }

    public required int OrganizationalUnitId { get; set; }
}

/// <summary>
/// Same shape as the button layout command, but keyed additionally by ToolbarKind and typed to
/// SaleScreenToolbarLayout updates.
/// </summary>
public class CreateSaleScreenToolbarLayoutCommand : ICommand
{
    public required IList<IModelUpdateContract<SaleScreenToolbarLayout>> ModelUpdates { get; set; }

    public required int OrganizationalUnitId { get; set; }

    public required SaleScreenToolbarKind ToolbarKind { get; set; }
}

/// <summary>
/// Because it implements IModelUpdateContract&lt;UiDashboard&gt;, an instance can be placed in
/// CreateUiDashboardCommand.ModelUpdates.
/// </summary>
public class CreateSalesOrderListUiWidgetUpdate : IModelUpdateContract<UiDashboard>
{
    public Optional<int> UiListStateId { get; set; }

    public required Guid UniqueId { get; set; }
}

/// <summary>
/// MinQuantity, MaxQuantity, DefaultQuantity and Quantity are independent ints with no range check
/// here. OrderOfSet and OrderInSet are two separate ordering values.
/// </summary>
public class CreateSaleSupplementModel
{
    public Optional<decimal> CostPrice { get; set; }

    public int DefaultQuantity { get; set; }

    public required string DisplayName { get; set; }

    public int MaxQuantity { get; set; }

    public int MinQuantity { get; set; }

    public int OrderInSet { get; set; }

    public int OrderOfSet { get; set; }

    public decimal Price { get; set; }

    public required string ProductIdentifier { get; set; }

    public ProductKind ProductKind { get; set; }

    public int Quantity { get; set; }

    public required StockItemReference StockItem { get; set; }

    public Optional<int> SupplementId { get; set; }

    public SaleSupplementKind SupplementKind { get; set; }
}

/// <summary>
/// Declares an int result. All five members, including the nested UserData object, must be set in
/// any initializer.
/// </summary>
public class CreateSettlementCommand : ICommandWithResult<int>
{
    public required int CashRegisterId { get; set; }

    public required string Description { get; set; }

    public required int OperatorId { get; set; }

    public required string OperatorName { get; set; }

    public required SettlementUserData UserData { get; set; }
}

public class CreateUiDashboardCommand : ICommand
{
    public required string DisplayName { get; set; }

    public Optional<IList<UiDashboardLayoutRowModel>> LayoutRows { get; set; }

    public required IList<IModelUpdateContract<UiDashboard>> ModelUpdates { get; set; }

    public required string SystemName { get; set; }
}

public class CustomProductsData
{
    /// <summary>
    /// Starting both lists empty lets a new instance be appended to without a null check, though
    /// the public setters still allow replacing either list with null.
    /// </summary>
    public CustomProductsData()
    {
        this.ProductIds = new List<int>();
        this.Shortcuts = new List<CustomProductShortcut>();
    }

    public IList<int> ProductIds { get; set; }

    public IList<CustomProductShortcut> Shortcuts { get; set; }
}

public class CustomProductShortcut
{
    public int ProductId { get; set; }

    public string Shortcut { get; set; }
}

/// <summary>
/// For an instance with Id 7, the debugger shows "DataHealthCheck Id=7" instead of the bare type
/// name; the other DebuggerDisplay types below follow the same pattern.
/// </summary>
[DebuggerDisplay("DataHealthCheck Id={Id}")]
public class DataHealthCheck
{
    public ModificationInfo? CreatedInfo { get; set; }

    public string Description { get; set; }

    public string DisplayName { get; set; }

    public int Id { get; set; }

    public bool IsAccessibleForAdministratorsOnly { get; set; }

    public DataHealthCheckScopeKind ScopeKind { get; set; }

    public string SystemName { get; set; }

    public ModificationInfo? UpdatedInfo { get; set; }
}

public class DataHealthCheckPageResult : IPageResult<DataHealthCheck>
{
    /// <summary>
    /// The collection expression gives Entries an empty list on construction.
    /// </summary>
    public DataHealthCheckPageResult()
    {
        Entries = [];
    }

    public IList<DataHealthCheck> Entries { get; set; }

    /// <summary>
    /// OverallEntryCount is nullable and separate from Entries.Count. A page holding 20 entries can
    /// therefore carry a larger overall total, or none at all.
    /// </summary>
    public int? OverallEntryCount { get; set; }
}

/// <summary>
/// Has the same warning fields as DataHealthCheckSnapshotItem, but without Id, Snapshot or
/// SnapshotId, so it is not tied to any snapshot.
/// </summary>
public class DataHealthCheckResultItem
{
    public string Details { get; set; }

    public int? EntityId { get; set; }

    public string EntityIdentifier { get; set; }

    public string EntityType { get; set; }

    public DataHealthCheckWarningPriorityKind Priority { get; set; }

    public string Warning { get; set; }
}

public class DataHealthCheckScope
{
    public int ScopeEntityId { get; set; }

    public DataHealthCheckScopeKind ScopeKind { get; set; }
}

[DebuggerDisplay("DataHealthCheckSnapshot Id={Id}")]
public class DataHealthCheckSnapshot
{
    public ModificationInfo? CreatedInfo { get; set; }

    public DataHealthCheck DataHealthCheck { get; set; }

    public int DataHealthCheckId { get; set; }

    public NullableTraceInfo? ExecutionInfo { get; set; }

    public int Id { get; set; }

    public bool IsDisabled { get; set; }

    public IList<DataHealthCheckSnapshotItem> Items { get; set; }

    public DateTimeOffset? PostponedUntil { get; set; }

    public string ScopeDisplayName { get; set; }

    public int ScopeEntityId { get; set; }

    public int TotalItemsCount { get; set; }

    public ModificationInfo? UpdatedInfo { get; set; }

    /// <summary>
    /// The constructor sits after the properties but still runs on construction, leaving Items as
    /// an empty list instead of null.
    /// </summary>
    public DataHealthCheckSnapshot()
    {
        Items = [];
    }
}

[DebuggerDisplay("DataHealthCheckSnapshotItem Id={Id}")]
public class DataHealthCheckSnapshotItem
{
    public string Details { get; set; }

    public int? EntityId { get; set; }

    public string EntityIdentifier { get; set; }

    public string EntityType { get; set; }

    public int Id { get; set; }

    public DataHealthCheckWarningPriorityKind Priority { get; set; }

    /// <summary>
    /// Holds both the owning snapshot object and its SnapshotId; nothing here keeps the two in
    /// step.
    /// </summary>
    public DataHealthCheckSnapshot Snapshot { get; set; }

    public int SnapshotId { get; set; }

    public string Warning { get; set; }
}

public class DataHealthCheckSnapshotPageResult : IPageResult<DataHealthCheckSnapshot>
{
    public DataHealthCheckSnapshotPageResult()
    {
        Entries = [];
    }

    public IList<DataHealthCheckSnapshot> Entries { get; set; }

    public int? OverallEntryCount { get; set; }
}

/// <summary>
/// Pairs a SortDirection with the property to sort by; DataHealthCheckSortInfo below differs only
/// in its property enum.
/// </summary>
public class DataHealthCheckSnapshotSortInfo
{
    public SortDirection SortDirection { get; set; }

    public DataHealthCheckSnapshotSortProperty SortProperty { get; set; }
}

public class DataHealthCheckSortInfo
{
    public SortDirection SortDirection { get; set; }

    public DataHealthCheckSortProperty SortProperty { get; set; }
}

/// <summary>
/// Declares DeleteResultCode as its result, whereas DeleteCashRegisterCommand below is a plain
/// ICommand with no typed result.
/// </summary>
public class DeleteAgentInstanceCommand : ICommandWithResult<DeleteResultCode>
{
    public required int AgentInstanceId { get; set; }
}

public class DeleteAgentProfileCommand : ICommand
{
    public required int AgentProfileId { get; set; }
}

public class DeleteCashRegisterCertificateCommand : ICommand
{
    public required int CashRegisterCertificateId { get; set; }
}

public class DeleteCashRegisterCommand : ICommand
{
    public required int CashRegisterId { get; set; }
}

public class DeleteCashRegisterResult
{
    /// <summary>
    /// UsageKinds starts empty, so a result with no usages reports an empty list rather than null.
    /// </summary>
    public DeleteCashRegisterResult()
    {
        this.UsageKinds = new List<CashRegisterUsageKind>();
    }

    public DeleteResultCode DeleteResultCode { get; set; }

    public IList<CashRegisterUsageKind> UsageKinds { get; set; }
}

public class DeleteMobilePayPosCommand : ICommandWithResult<DeleteResultCode>
{
    public required int EntityId { get; set; }
}

public class DeleteOutgoingExpenseAttachmentCommand : ICommand
{
    public required int AttachmentId { get; set; }
}

public class DeleteProductDashboardTabCommand : ICommand
{
    public required int EntityId { get; set; }

    public required int OrganizationalUnitId { get; set; }
}

public class DeleteUiDashboardCommand : ICommand
{
    public required int UiDashboardId { get; set; }
}

/// <summary>
/// Payloads in this file use plain settable members without required, so an unset int arrives as 0
/// and an unset reference as null.
/// </summary>
public class DirectPrintExchangeLabelsMessagePayload : IPushMessagePayload
{
    public int AgentProfileId { get; set; }

    public Optional<string> PrinterName { get; set; }

    public ExchangeLabelsDirectPrintOperationModel PrintOperation { get; set; }
}

/// <summary>
/// Its result type, DirectPrintLabelDraftResult, wraps a single DirectPrintLabelDraftResultCode.
/// </summary>
public class DirectPrintLabelDraftCommand : ICommandWithResult<DirectPrintLabelDraftResult>
{
    public required int AgentProfileId { get; set; }

    public required int LabelDraftId { get; set; }
}

/// <summary>
/// Carries the same AgentProfileId and optional PrinterName as the exchange-label payload, with a
/// label draft model in place of the print operation.
/// </summary>
public class DirectPrintLabelDraftMessagePayload : IPushMessagePayload
{
    public int AgentProfileId { get; set; }

    public LabelDraftDirectPrintModel LabelDraft { get; set; }

    public Optional<string> PrinterName { get; set; }
}

public class DirectPrintLabelDraftResult
{
    public DirectPrintLabelDraftResultCode Code { get; set; }
}

/// <summary>
/// Has no members, so the type itself, as an IModelUpdateContract&lt;CashRegister&gt;, is the
/// entire update; EnableCashRegisterModelUpdate has the same empty shape.
/// </summary>
public class DisableCashRegisterModelUpdate : IModelUpdateContract<CashRegister>
{
}

/// <summary>
/// Two flags separate a disabled product from a disabled variant. SalesPrice and SalesPriceType are
/// nullable, so either can be absent while Quantity is always a number.
/// </summary>
public class DisabledInventoryBarCodeScannedMessagePayload : IPushMessagePayload
{
    public InventoryBarCodeData Data { get; set; }

    public bool IsProductDisabled { get; set; }

    public bool IsProductVariantDisabled { get; set; }

    public decimal Quantity { get; set; }

    public decimal? SalesPrice { get; set; }

    public EntityDescriptor? SalesPriceType { get; set; }
}

public class DiscardLoyaltyPointsPaymentCommand : ICommandWithResult<DiscardLoyaltyPointsPaymentResultCode>
{
    public required int SaleId { get; set; }

    public required int SalePaymentId { get; set; }

}

public class DiscardSaleCommand : ICommand
{
    public Optional<int> AgentProfileId { get; set; }

    public required int SaleId { get; set; }
}

/// <summary>
/// Declares Unit as its result type, unlike DiscardSaleCommand, which implements plain ICommand.
/// </summary>
public class DiscardSaleRefundCommand : ICommandWithResult<Unit>
{
    public required int SaleRefundId { get; set; }

}

/// <summary>
/// Takes a list of sale ids where DiscardSaleCommand takes one; both leave AgentProfileId optional.
/// </summary>
public class DiscardSalesCommand : ICommand
{
    public Optional<int> AgentProfileId { get; set; }

    public required IList<int> SaleIds { get; set; }

}

public class DiscardSettlementCommand : ICommandWithResult<DiscardSettlementResultCode>
{
    public required int SettlementId { get; set; }
}

public class DisconnectAgentFromClientsCommand : ICommandWithResult<Unit>
{
    public required int AgentProfileId { get; set; }
}

public class DisconnectFromLocalAgentCommand : ICommand
{
    public required string DeviceId { get; set; }
}

/// <summary>
/// Uses the concrete List&lt;int&gt; rather than IList&lt;int&gt; for its ids, matching
/// DownloadOutgoingPaymentMessagePayload.
/// </summary>
public class DownloadOutgoingPaymentCommand : ICommandWithResult<Unit>
{
    public required int AgentProfileId { get; set; }

    public required List<int> OutgoingPaymentIds { get; set; }

}

public class DownloadOutgoingPaymentMessagePayload : IPushMessagePayload
{
    /// <summary>
    /// The payload's constructor starts OutgoingPaymentIds empty, while the command's list is
    /// required and has no default.
    /// </summary>
    public DownloadOutgoingPaymentMessagePayload()
    {
        this.OutgoingPaymentIds = new List<int>();
    }

    public int AgentProfileId { get; set; }

    public List<int> OutgoingPaymentIds { get; set; }
}

/// <summary>
/// FileName is optional here but a plain string in DownloadReportMessagePayload, while the report
/// access token is a required Guid in both.
/// </summary>
public class DownloadReportCommand : ICommandWithResult<Unit>
{
    public required int AgentProfileId { get; set; }

    public Optional<string> FileName { get; set; }

    public required Guid ReportFileAccessToken { get; set; }
}

public class DownloadReportMessagePayload : IPushMessagePayload
{
    public string FileName { get; set; }

    public Guid ReportFileAccessToken { get; set; }
}

/// <summary>
/// Links one employee and one article to its parent Report object, with a count and a decimal
/// total.
/// </summary>
[DebuggerDisplay("EmployeeArticleCashRegisterReportLine Id={Id}")]
public class EmployeeArticleCashRegisterReportLine
{
    public CashRegisterReportArticle Article { get; set; }

    public CashRegisterReportEmployee Employee { get; set; }

    public int Id { get; set; }

    public CashRegisterReport Report { get; set; }

    public int SalesCount { get; set; }

    public decimal TotalAmount { get; set; }
}

/// <summary>
/// Same layout as the article line, with a payment type and PaymentsCount in place of the article
/// and SalesCount.
/// </summary>
[DebuggerDisplay("EmployeePaymentCashRegisterReportLine Id={Id}")]
public class EmployeePaymentCashRegisterReportLine
{
    public CashRegisterReportEmployee Employee { get; set; }

    public int Id { get; set; }

    public int PaymentsCount { get; set; }

    public CashRegisterReportPaymentType PaymentType { get; set; }

    public CashRegisterReport Report { get; set; }

    public decimal TotalAmount { get; set; }
}

/// <summary>
/// Both emulation commands are addressed by a required AgentProfileId; this one also carries the
/// bar code text.
/// </summary>
public class EmulateBarcodeScanningCommand : ICommand
{
    public required int AgentProfileId { get; set; }

    public required string BarCode { get; set; }
}

public class EmulatePayingLastCardReaderOperationCommand : ICommand
{
    public required int AgentProfileId { get; set; }
}

public class EnableCashRegisterModelUpdate : IModelUpdateContract<CashRegister>
{
}

/// <summary>
/// IsSold, IsUsed and IsReturned are independent flags, and nothing in this type rules out any
/// combination of them.
/// </summary>
[DebuggerDisplay("ExchangeLabel Id={Id}")]
public class ExchangeLabel
{
    public DateTimeOffset? ActivationDate { get; set; }

    public ModificationInfo? CreatedInfo { get; set; }

    public int Id { get; set; }

    public string Identifier { get; set; }

    public bool IsReturned { get; set; }

    public bool IsSold { get; set; }

    public bool IsUsed { get; set; }

    public ExchangeLabelKind Kind { get; set; }

    /// <summary>
    /// NumericIdentifier is stored apart from the string Identifier, and this type does not derive
    /// either one from the other.
    /// </summary>
    public int NumericIdentifier { get; set; }

    public decimal? Quantity { get; set; }

    public ModificationInfo? UpdatedInfo { get; set; }

    /// <summary>
    /// ActivationDate and ValidToDate are both nullable, so a label may lack either bound.
    /// </summary>
    public DateTimeOffset? ValidToDate { get; set; }
}
