/*
 * Filter and paging request for a page of aggregated inventory entries. Count and Offset are the
 * only required members and define the page window: Count 50 with Offset 100 skips the first 100
 * entries and asks for entries 101 to 150. Every other member except SortInfo and
 * IncludeOverallEntryCount is wrapped in Optional, so a caller sets only the criteria it needs.
 * Bounds come either as Range values or as paired From and To members. SortInfo starts as an empty
 * list.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using System;
using System.ComponentModel.DataAnnotations;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetAggregatedInventoryEntryPageRequest : IRequest, IGetEntryPageRequestBase
{
    public Optional<string?> AlternativeAppendixNumberPattern { get; set; }

    /// <summary>
    /// The range and each of its bounds are nullable types inside the Optional.
    /// </summary>
    public Optional<Range<int?>?> AppendixNumber { get; set; }

    public Optional<Range<decimal?>?> CostAmount { get; set; }

    public Optional<Range<decimal?>?> CostPrice { get; set; }

    /// <summary>
    /// Specifies the amount of entries to return (page size).
    /// </summary>
    public required int Count { get; set; }

    /// <summary>
    /// Lower count bound, paired with CountTo as two separate decimals instead of a Range.
    /// </summary>
    public Optional<decimal> CountFrom { get; set; }

    public Optional<decimal> CountTo { get; set; }

    /// <summary>
    /// Creation time window given as two separate Optional bounds rather than one Range.
    /// </summary>
    public Optional<DateTimeOffset> CreatedAtFrom { get; set; }
    public Optional<DateTimeOffset> CreatedAtTo { get; set; }

    public Optional<int> CreatedBy { get; set; }
    public Optional<IList<int>> CustomerActorIds { get; set; }
    public Optional<string?> DescriptionPattern { get; set; }
    public Optional<Range<decimal?>?> DiscountAmount { get; set; }
    public Optional<Range<DateTimeOffset?>?> EffectiveFinancialDate { get; set; }
    /// <summary>
    /// Uses a dedicated nullable date range filter, unlike EffectiveFinancialDate, which is a Range
    /// of nullable offsets.
    /// </summary>
    public Optional<NullableDateRangeFilter?> FinancialDate { get; set; }

    /// <summary>
    /// Plain nullable flag rather than Optional, the same shape each page request here uses.
    /// </summary>
    public bool? IncludeOverallEntryCount { get; set; }

    public Optional<int> InstanceId { get; set; }

    public Optional<List<InventoryEntryKind>> InventoryEntryKinds { get; set; }

    public Optional<BoolFilterOptions> IsAccountingGenerated { get; set; }

    public Optional<IList<int>> MainSupplierActorIds { get; set; }

    public Optional<string?> MainSupplierIdentifierPattern { get; set; }

    public Optional<List<NonStockEntryKind>> NonStockEntryKinds { get; set; }

    /// <summary>
    /// Specifies the offset for results, allowing pagination by skipping a specific number of entries from the beginning.
    /// </summary>
    public required int Offset { get; set; }

    public Optional<IList<int>> OperatorIds { get; set; }

    public Optional<IList<int>> OrganizationalUnitIds { get; set; }

    public Optional<IList<int>> OriginalOperatorIds { get; set; }

    public Optional<IList<int>> ProductCategoryIds { get; set; }

    public Optional<int> ProductId { get; set; }

    public Optional<IList<int>> ProductLocationIds { get; set; }

    public Optional<InventoryEntryInfoProperties> PropertiesToLoad { get; set; }

    /// <summary>
    /// Reserved count bounds follow the same separate From and To pattern as CountFrom and CountTo.
    /// </summary>
    public Optional<decimal> ReservedCountFrom { get; set; }

    public Optional<decimal> ReservedCountTo { get; set; }

    public Optional<Range<decimal?>?> SalesAmount { get; set; }

    public Optional<Range<decimal?>?> SalesAmountBeforeDiscount { get; set; }

    /// <summary>
    /// Provides sorting criteria for the result set.
    /// </summary>
    public IList<AggregatedInventoryEntrySortInfo> SortInfo { get; set; } = [];

    public Optional<string?> SourceIdentifierPattern { get; set; }

    public Optional<IList<int>> SourceOrganizationalUnitIds { get; set; }

    /// <summary>
    /// The source types filter is nullable inside the Optional, like the pattern filters.
    /// </summary>
    public Optional<NullableStringValuesFilter?> SourceTypesFilter { get; set; }

    public Optional<DateTimeOffset> StockDateFrom { get; set; }

    public Optional<DateTimeOffset> StockDateTo { get; set; }

    public Optional<IList<int>> SupplierActorIds { get; set; }

    public Optional<int> VariantId { get; set; }
}
