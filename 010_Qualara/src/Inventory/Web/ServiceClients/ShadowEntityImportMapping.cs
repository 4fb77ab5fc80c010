/*
 * Plain data classes with auto-properties and no behavior, carrying inventory data: shadow id
 * mappings, stock summaries, stock adjustment requisitions with their appendix and item-filter
 * sources, stock appendices, and stock booking operations with their requisitions, results and
 * states. Related objects are linked by pairs of navigation and id properties (for example
 * InitiatorStockAppendix and InitiatorStockAppendixId), and nothing here keeps each pair in step.
 * In every class that declares a constructor, each collection property starts as an empty list, so
 * a new instance does not hand out null lists unless a caller assigns null. Two classes implement
 * IMessage and two implement IPageResult.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Messaging;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.System.Tenant;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Pairs a shadow id with a nullable real id; a null RealId means the mapping holds no real
    /// counterpart for that shadow id.
    /// </summary>
    public class ShadowEntityImportMapping
    {
        public int? RealId { get; set; }
        public int ShadowId { get; set; }
    }

    [DebuggerDisplay("ShadowInventorySupplier Id={Id}")]
    public class ShadowInventorySupplier
    {
        public int Id { get; set; }
        public int ShadowSupplierActorId { get; set; }
        /// <summary>
        /// StockSetup and StockSetupId are set independently, so assigning one does not update the
        /// other.
        /// </summary>
        public StockSetup StockSetup { get; set; }
        public int StockSetupId { get; set; }
    }

    [DebuggerDisplay("ShadowInventoryTenant Id={Id}")]
    public class ShadowInventoryTenant
    {
        public int Id { get; set; }
        public string TenantName { get; set; }
    }

    /// <summary>
    /// Items starts as an empty list, so a summary with no rows can be enumerated without a null
    /// check.
    /// </summary>
    public class SimpleStockSummaryResult
    {
        public IList<SimpleStockSummaryResultItem> Items { get; set; }
        public SimpleStockSummaryResult()
        {
            Items = new List<SimpleStockSummaryResultItem>();
        }
    }

    public class SimpleStockSummaryResultItem
    {
        public decimal AvailableCount { get; set; }
        public int OrganizationalUnitId { get; set; }
        public decimal StockCount { get; set; }
    }

    public class SmsMessage
    {
        public CustomerPhone Phone { get; set; }
        public string SmsText { get; set; }
    }

    /// <summary>
    /// Every member is required, so an object initializer must set all four before the command
    /// compiles; an empty StockOrganizationalUnitIds list is still allowed by the type.
    /// </summary>
    public class StartResetInventoryEntriesCostPriceCommand : ICommand
    {
        public required decimal CostPrice { get; set; }
        public required Range<DateTimeOffset> DateRange { get; set; }
        public required int ProductId { get; set; }
        public required IList<int> StockOrganizationalUnitIds { get; set; }
    }

    /// <summary>
    /// RequisitionId is nullable apart from ResultCode; nothing here ties a particular result code
    /// to whether an id is present.
    /// </summary>
    public class StartResetInventoryEntriesCostPriceResult
    {
        public int? RequisitionId { get; set; }
        public StartResetInventoryEntriesCostPriceResultCode ResultCode { get; set; }
    }

    /// <summary>
    /// WholeAppendix and the Entries list are separate fields; this class does not enforce that
    /// Entries is empty when WholeAppendix is true, or the reverse.
    /// </summary>
    [DebuggerDisplay("StockAdjustmentAppendixSource Id={Id}")]
    public class StockAdjustmentAppendixSource
    {
        public int AppendixId { get; set; }
        public IList<StockAdjustmentEntryReference> Entries { get; set; }
        public int Id { get; set; }
        public bool WholeAppendix { get; set; }
        public StockAdjustmentAppendixSource()
        {
            Entries = new List<StockAdjustmentEntryReference>();
        }
    }

    [DebuggerDisplay("StockAdjustmentEntryReference Id={Id}")]
    public class StockAdjustmentEntryReference
    {
        public int Id { get; set; }
        /// <summary>
        /// Source points back to the owning appendix source, forming a cycle with that source's
        /// Entries list, so code that walks the graph recursively has to stop at this property.
        /// </summary>
        public StockAdjustmentAppendixSource Source { get; set; }
        public int StockEntryId { get; set; }
    }

    /// <summary>
    /// Carries both an appendix source and a stock-items filter source; either may be null, since
    /// nothing here requires exactly one to be set.
    /// </summary>
    [DebuggerDisplay("StockAdjustmentRequisition Id={Id}")]
    public class StockAdjustmentRequisition
    {
        public StockAdjustmentAppendixSource AppendixSource { get; set; }
        public string Error { get; set; }
        public int Id { get; set; }
        public StockAdjustmentRequisitionState State { get; set; }
        public StockAdjustmentStockItemsSource StockItemsFilterSource { get; set; }
    }

    /// <summary>
    /// OverallEntryCount is nullable and kept apart from Entries, so it can differ from
    /// Entries.Count.
    /// </summary>
    public class StockAdjustmentRequisitionsPagedResult : IPageResult<StockAdjustmentRequisition>
    {
        public IList<StockAdjustmentRequisition> Entries { get; set; }
        public int? OverallEntryCount { get; set; }
        public StockAdjustmentRequisitionsPagedResult()
        {
            Entries = new List<StockAdjustmentRequisition>();
        }
    }

    /// <summary>
    /// ProductId, VariantId and InstanceId are each nullable, so a record can narrow by any
    /// combination of them; Source refers back to the owning items source.
    /// </summary>
    [DebuggerDisplay("StockAdjustmentStockItemFilterRecord Id={Id}")]
    public class StockAdjustmentStockItemFilterRecord
    {
        public int Id { get; set; }
        public int? InstanceId { get; set; }
        public bool OnlyWithInstance { get; set; }
        public int? ProductId { get; set; }
        public StockAdjustmentStockItemsSource Source { get; set; }
        public int? VariantId { get; set; }
    }

    /// <summary>
    /// Filters starts empty; a null SinceDate means no start date is carried.
    /// </summary>
    [DebuggerDisplay("StockAdjustmentStockItemsSource Id={Id}")]
    public class StockAdjustmentStockItemsSource
    {
        public IList<StockAdjustmentStockItemFilterRecord> Filters { get; set; }
        public int Id { get; set; }
        public DateTimeOffset? SinceDate { get; set; }
        public StockAdjustmentStockItemsSource()
        {
            Filters = new List<StockAdjustmentStockItemFilterRecord>();
        }
    }

    /// <summary>
    /// Unlike the collection classes with constructors, Appendicies is never initialized here and
    /// stays null until assigned.
    /// </summary>
    public class StockAppendicesRevertedMessage : IMessage
    {
        public IReadOnlyList<StockAppendixRevertedItem> Appendicies { get; set; }
        public DateTimeOffset CreatedAt { get; set; }
        public string EventType { get; set; }
        public string SenderModule { get; set; }
        public int SerializedMessageId { get; set; }
        public TenantDescriptor Tenant { get; set; }
    }

    /// <summary>
    /// InitiatorStockAppendix is of this same type, so appendices can chain to an initiating
    /// appendix; StockDraftEntries is a concrete List, initialized empty in the constructor.
    /// </summary>
    [DebuggerDisplay("StockAppendix Id={Id}")]
    public class StockAppendix
    {
        public string AlternativeAppendixNumber { get; set; }
        public int AppendixNo { get; set; }
        public ModificationInfo CreatedInfo { get; set; }
        public string Description { get; set; }
        public int Id { get; set; }
        public StockAppendix InitiatorStockAppendix { get; set; }
        public int? InitiatorStockAppendixId { get; set; }
        public StockMetadataRecord MetadataRecord { get; set; }
        public int? MetadataRecordId { get; set; }
        public StockAppendixSource Source { get; set; }
        public StockDraft StockDraft { get; set; }
        public List<StockDraftEntry> StockDraftEntries { get; set; }
        public StockAppendix()
        {
            StockDraftEntries = new List<StockDraftEntry>();
        }
    }

    /// <summary>
    /// All three lists start empty; EntryIds and SourceEntryIds are separate lists, and nothing
    /// here links their positions.
    /// </summary>
    public class StockAppendixAdjustmentInfo
    {
        public StockAppendixSource AppendixSource { get; set; }
        public List<int> EntryIds { get; set; }
        public IList<ExternalStockEntryReference> EntryReferences { get; set; }
        public List<int> SourceEntryIds { get; set; }
        public int StockAppendixId { get; set; }
        public StockAppendixAdjustmentInfo()
        {
            this.EntryIds = new List<int>();
            EntryReferences = new List<ExternalStockEntryReference>();
            SourceEntryIds = new List<int>();
        }
    }

    /// <summary>
    /// Message naming a single appendix by id together with its source, alongside the common
    /// message envelope fields.
    /// </summary>
    public class StockAppendixBooked : IMessage
    {
        public int AppendixId { get; set; }
        public StockAppendixSource AppendixSource { get; set; }
        public DateTimeOffset CreatedAt { get; set; }
        public string EventType { get; set; }
        public string SenderModule { get; set; }
        public int SerializedMessageId { get; set; }
        public TenantDescriptor Tenant { get; set; }
    }

    public class StockAppendixCreateResult
    {
        public int AppendixNo { get; set; }
        public int Id { get; set; }
    }

    public class StockAppendixDescriptor
    {
        public int AppendixNo { get; set; }
        public int Id { get; set; }
        public StockAppendixSource Source { get; set; }
    }

    public class StockAppendixInfo
    {
        public int AppendixNo { get; set; }
        public ModificationInfo CreatedInfo { get; set; }
        public string Description { get; set; }
        public int Id { get; set; }
        public StockAppendixSource Source { get; set; }
        public string UniqueEntriesDescriptions { get; set; }
    }

    public class StockAppendixItem
    {
        public int AppendixNo { get; set; }
        public DateTimeOffset CreatedAt { get; set; }
        public string Description { get; set; }
        public int Id { get; set; }
    }

    public class StockAppendixPageResult : IPageResult<StockAppendix>
    {
        public IList<StockAppendix> Entries { get; set; }
        public int? OverallEntryCount { get; set; }
        public StockAppendixPageResult()
        {
            Entries = new List<StockAppendix>();
        }
    }

    public class StockAppendixRevertedItem
    {
        public int AppendixId { get; set; }
        public StockAppendixSource AppendixSource { get; set; }
    }

    /// <summary>
    /// SourceType is a free string rather than an enum, so any value a caller sets is accepted
    /// here.
    /// </summary>
    [DebuggerDisplay("StockAppendixSource Id={Id}")]
    public class StockAppendixSource
    {
        public string AlternativeAppendixNumber { get; set; }
        public ModificationInfo CreatedInfo { get; set; }
        public int Id { get; set; }
        public int SourceId { get; set; }
        public string SourceIdentifier { get; set; }
        public string SourceType { get; set; }
    }

    /// <summary>
    /// Only SourceType is a plain property; the other three are wrapped in Optional, so they can be
    /// left out while SourceType is always carried.
    /// </summary>
    public class StockAppendixSourceInfo
    {
        public Optional<string> AlternativeAppendixNumber { get; set; }
        public Optional<int> SourceId { get; set; }
        public Optional<string> SourceIdentifier { get; set; }
        public string SourceType { get; set; }
    }

    /// <summary>
    /// HasWarnings is a separate flag and is not computed here from the two zero-price flags.
    /// </summary>
    public class StockAppendixValidationResult
    {
        public int AppendixNo { get; set; }
        public bool HasEntriesWithZeroCostPrice { get; set; }
        public bool HasEntriesWithZeroSalesPrice { get; set; }
        public bool HasWarnings { get; set; }
    }

    public class StockBookingInAccountingOperationResult
    {
        public string ErrorMessage { get; set; }
        public StockBookingInAccountingOperationResultCode ResultCode { get; set; }
    }

    /// <summary>
    /// Each of the three Update flags has a matching exclusion list, and all four lists start empty
    /// in the constructor.
    /// </summary>
    [DebuggerDisplay("StockBookingOperation Id={Id}")]
    public class StockBookingOperation
    {
        public IList<StockBookingOperationAccountingAppendix> AccountingAppendices { get; set; }
        public DateTimeOffset BookedAt { get; set; }
        public BookingOperationCostPriceAdjustmentsMode CostPriceAdjustmentsMode { get; set; }
        public bool DeleteFutureSettlementEntries { get; set; }
        public StockDraft Draft { get; set; }
        public int? DraftSourceFlowId { get; set; }
        public int Id { get; set; }
        public LabelDraft LabelDraft { get; set; }
        public IList<ManualCostPriceUpdateExclusion> ManualCostPriceUpdateExclusions { get; set; }
        public IList<ProductLocationUpdateExclusion> ProductLocationUpdateExclusions { get; set; }
        public IList<SalesPriceUpdateExclusion> SalesPriceUpdateExclusions { get; set; }
        public bool SkipUseDefaultLocation { get; set; }
        public bool UpdateManualCostPrices { get; set; }
        public bool UpdateProductLocations { get; set; }
        public bool UpdateSalesPrices { get; set; }
        public StockBookingOperationUser User { get; set; }
        public StockBookingOperation()
        {
            AccountingAppendices = new List<StockBookingOperationAccountingAppendix>();
            ManualCostPriceUpdateExclusions = new List<ManualCostPriceUpdateExclusion>();
            ProductLocationUpdateExclusions = new List<ProductLocationUpdateExclusion>();
            SalesPriceUpdateExclusions = new List<SalesPriceUpdateExclusion>();
        }
    }

    [DebuggerDisplay("StockBookingOperationAccountingAppendix Id={Id}")]
    public class StockBookingOperationAccountingAppendix
    {
        public int? AppendixNumber { get; set; }
        /// <summary>
        /// FinancialDate is a DateTime, while BookedAt on the operation is a DateTimeOffset.
        /// </summary>
        public DateTime FinancialDate { get; set; }
        public int Id { get; set; }
    }

    /// <summary>
    /// The three outcomes line up with the UpdateManualCostPrices, UpdateProductLocations and
    /// UpdateSalesPrices flags of the wrapped operation.
    /// </summary>
    public class StockBookingOperationModel
    {
        public StockBookingOperation StockBookingOperation { get; set; }
        public StockBookingOperationUpdateOutcome UpdateManualCostPrices { get; set; }
        public StockBookingOperationUpdateOutcome UpdateProductLocations { get; set; }
        public StockBookingOperationUpdateOutcome UpdateSalesPrices { get; set; }
    }

    /// <summary>
    /// AppendixId, DraftId and BookingOperationId are all nullable, so a requisition can exist
    /// before any of them is assigned; BookingOperation and BookingOperationId are not kept in
    /// step.
    /// </summary>
    [DebuggerDisplay("StockBookingOperationRequisition Id={Id}")]
    public class StockBookingOperationRequisition
    {
        public int? AppendixId { get; set; }
        public StockBookingOperation BookingOperation { get; set; }
        public int? BookingOperationId { get; set; }
        public StockBookingOperationResult BookingOperationResult { get; set; }
        public ModificationInfo CreatedInfo { get; set; }
        public int? DraftId { get; set; }
        public int Id { get; set; }
        public StockBookingRequisitionStateKind State { get; set; }
        public ModificationInfo UpdatedInfo { get; set; }
    }

    [DebuggerDisplay("StockBookingOperationResult Id={Id}")]
    public class StockBookingOperationResult
    {
        public StockBookingInAccountingOperationResult AccountingOperationResult { get; set; }
        public int? FaultedAppendixNo { get; set; }
        public string HtmlErrorMessage { get; set; }
        public int Id { get; set; }
        public bool IsSuccess { get; set; }
        public StockBookingOperationResultCode ResultCode { get; set; }
    }

    /// <summary>
    /// Repeats the result fields of StockBookingOperationResult without Id or IsSuccess, makes
    /// ResultCode nullable so it can be absent, and adds the requisition State.
    /// </summary>
    public class StockBookingOperationState
    {
        public StockBookingInAccountingOperationResult AccountingOperationResult { get; set; }
        public int? FaultedAppendixNo { get; set; }
        public string HtmlErrorMessage { get; set; }
        public StockBookingOperationResultCode? ResultCode { get; set; }
        public StockBookingRequisitionStateKind State { get; set; }
    }

    /// <summary>
    /// Two independent flags: WasRequested and HasExclusions can each be true or false regardless
    /// of the other.
    /// </summary>
    public class StockBookingOperationUpdateOutcome
    {
        public bool HasExclusions { get; set; }
        public bool WasRequested { get; set; }
    }

    public class StockBookingOperationUser
    {
        public string Name { get; set; }
        public int UserId { get; set; }
    }
}
