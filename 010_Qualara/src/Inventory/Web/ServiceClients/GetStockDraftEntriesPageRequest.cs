/*
 * Filter, sort and paging parameters for a page of stock draft entries. Count and Offset are
 * required, and every other filter is Optional or nullable, so it may be omitted. SortInfo is the
 * only collection the constructor fills in.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetStockDraftEntriesPageRequest : IRequest, IGetEntryPageRequestBase
{
	/// <summary>
	/// SortInfo starts as an empty list, so callers can add sort keys without a null check. A
	/// caller who later assigns null to SortInfo undoes this.
	/// </summary>
	public GetStockDraftEntriesPageRequest()
	{
		SortInfo = new List<StockDraftEntrySortInfo>();
	}
		
	public Optional<IList<int>> AppendixIds { get; set; }
	/// <summary>
	/// AppendixNumbers, CreatedByUserIds and SupplierActorIds are read-only lists. AppendixIds and
	/// the other id filters are IList, so the two groups need different collection types when they
	/// are assigned.
	/// </summary>
	public Optional<IReadOnlyList<int>> AppendixNumbers { get; set; }
	/// <summary>
	/// BookingOperationId wraps a nullable int, so it can be present and still hold null. The plain
	/// Optional&lt;int&gt; ids below cannot do that.
	/// </summary>
	public Optional<int?> BookingOperationId { get; set; }
	public Optional<bool> CalculateTotalCostPrice { get; set; }
	public Optional<Range<decimal?>> CostPrice { get; set; }
	/// <summary>
	/// This property and the two other ...UpdateExclusionsBookingOperationId properties each take a
	/// single booking operation id, not a list.
	/// </summary>
	public Optional<int> CostPriceUpdateExclusionsBookingOperationId { get; set; }
	public required int Count { get; set; }
	public Optional<BoolFilterOptions> CountWasNotConfirmed { get; set; }
	public Optional<NullableDateRangeFilter> CreatedAt { get; set; }
	public Optional<IReadOnlyList<int>> CreatedByUserIds { get; set; }
	public Optional<string> Description { get; set; }
	public Optional<bool> IncludeOriginalStockDates { get; set; }
	public bool? IncludeOverallEntryCount { get; set; }
	public Optional<BoolFilterOptions> IsBookedOptions { get; set; }
	public Optional<BoolFilterOptions> IsImmutable { get; set; }
	public Optional<BoolFilterOptions> IsTransfer { get; set; }
	public required int Offset { get; set; }
	public Optional<IList<int>> OrganizationalUnitIds { get; set; }
	public Optional<IList<int>> ProductCategoryIds { get; set; }
	public Optional<int> ProductId { get; set; }
	public Optional<string> ProductInstanceIdentifierPattern { get; set; }
	public Optional<string> ProductInstanceSerialNumberPattern { get; set; }
	public Optional<IList<int>> ProductLocationIds { get; set; }
	public Optional<int> ProductLocationUpdateExclusionsBookingOperationId { get; set; }
	public Optional<StockDraftEntryProperties> PropertiesToLoad { get; set; }
	public Optional<Range<decimal?>> QuantityRange { get; set; }
	public Optional<int> SalesPriceUpdateExclusionsBookingOperationId { get; set; }
	public IList<StockDraftEntrySortInfo> SortInfo { get; set; }
	public Optional<IList<StockDraftEntrySourceFilter>> Sources { get; set; }
	public Optional<int> StockDraftId { get; set; }
	public Optional<IReadOnlyList<int>> SupplierActorIds { get; set; }
}
