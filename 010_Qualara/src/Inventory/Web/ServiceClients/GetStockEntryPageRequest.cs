/*
 * Filter, sort and paging parameters for a page of stock entries. Only Count and Offset are
 * required; the many other filters are Optional or nullable. The filters come in three shapes:
 * Range or NullableDateRangeFilter values, paired From/To properties such as CountFrom and
 * CountTo, and single ids or id lists. The constructor fills SortInfo with an empty list.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetStockEntryPageRequest : IRequest, IGetEntryPageRequestBase
{
	/// <summary>
	/// SortInfo starts empty, so sort keys can be added at once. Assigning null replaces that list
	/// and brings back the null case.
	/// </summary>
	public GetStockEntryPageRequest()
	{
		SortInfo = new List<StockEntrySortInfo>();
	}
		
	public Optional<string> AlternativeAppendixNumberPattern { get; set; }
	public Optional<int> AppendixId { get; set; }
	/// <summary>
	/// AppendixNumber and BookingOperationId here are Range values over nullable ints, not single
	/// ids.
	/// </summary>
	public Optional<Range<int?>> AppendixNumber { get; set; }
	public Optional<IList<InventoryExternalReference>> AppendixSourceReferences { get; set; }
	public Optional<NullableDateRangeFilter> BookedAt { get; set; }
	public Optional<int> BookedBy { get; set; }
	public Optional<Range<int?>> BookingOperationId { get; set; }
	public Optional<Range<decimal?>> CostAmount { get; set; }
	public Optional<Range<decimal?>> CostPrice { get; set; }
	public required int Count { get; set; }
	/// <summary>
	/// CountFrom/CountTo and ReservedCountFrom/ReservedCountTo are separate Optional decimals.
	/// Either bound can be set alone, for example only CountFrom = 5 with CountTo left unset.
	/// </summary>
	public Optional<decimal> CountFrom { get; set; }
	public Optional<decimal> CountTo { get; set; }
	public Optional<DateTimeOffset> CreatedAtFrom { get; set; }
	public Optional<DateTimeOffset> CreatedAtTo { get; set; }
	public Optional<int> CreatedBy { get; set; }
	public Optional<IList<int>> CustomerActorIds { get; set; }
	public Optional<string> DescriptionPattern { get; set; }
	public Optional<Range<decimal?>> DiscountAmount { get; set; }
	public Optional<IList<int>> DraftIds { get; set; }
	/// <summary>
	/// EffectiveFinancialDate uses Range&lt;DateTimeOffset?&gt;, while FinancialDate and BookedAt
	/// use NullableDateRangeFilter. The two types cannot be assigned to each other.
	/// </summary>
	public Optional<Range<DateTimeOffset?>> EffectiveFinancialDate { get; set; }
	public Optional<NullableDateRangeFilter> FinancialDate { get; set; }
	public bool? IncludeOverallEntryCount { get; set; }
	public Optional<int> InstanceId { get; set; }
	public Optional<BoolFilterOptions> IsAccountingGenerated { get; set; }
	public Optional<BoolFilterOptions> IsReservationOptions { get; set; }
	public required int Offset { get; set; }
	public Optional<IList<int>> OperatorIds { get; set; }
	public Optional<IList<int>> OrganizationalUnitIds { get; set; }
	public Optional<IList<int>> OriginalOperatorIds { get; set; }
	public Optional<IList<int>> ProductCategoryIds { get; set; }
	public Optional<int> ProductId { get; set; }
	public Optional<IList<int>> ProductLocationIds { get; set; }
	public Optional<decimal> ReservedCountFrom { get; set; }
	public Optional<decimal> ReservedCountTo { get; set; }
	public Optional<Range<decimal?>> SalesAmount { get; set; }
	public Optional<Range<decimal?>> SalesAmountBeforeDiscount { get; set; }
	/// <summary>
	/// SerialNumberFilter and SerialNumberPattern are separate members, so setting one leaves the
	/// other unset.
	/// </summary>
	public Optional<SerialNumberFilter> SerialNumberFilter { get; set; }
	public Optional<string> SerialNumberPattern { get; set; }
	public IList<StockEntrySortInfo> SortInfo { get; set; }
	public Optional<string> SourceIdentifierPattern { get; set; }
	public Optional<IList<int>> SourceOrganizationalUnitIds { get; set; }
	public Optional<NullableStringValuesFilter> SourceTypesFilter { get; set; }
	public Optional<DateTimeOffset> StockDateFrom { get; set; }
	public Optional<DateTimeOffset> StockDateTo { get; set; }
	/// <summary>
	/// StockEntryIdFrom gives only a lower bound on the id; no matching upper-bound property
	/// exists.
	/// </summary>
	public Optional<int> StockEntryIdFrom { get; set; }
	public Optional<IList<int>> SupplierActorIds { get; set; }
	public Optional<DateTimeOffset> UpdatedAtFrom { get; set; }
	public Optional<DateTimeOffset> UpdatedAtTo { get; set; }
	public Optional<int> VariantId { get; set; }
}
