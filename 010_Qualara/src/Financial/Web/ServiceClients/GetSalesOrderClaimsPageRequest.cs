/*
 * Paged query for sales order claims, with required Count and Offset. Its Optional filters cover
 * booking and claim states, creation dates, customer and supplier actors, products, invoice and
 * order ids, and identifier StringFilters.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetSalesOrderClaimsPageRequest : IRequest, IGetEntryPageRequestBase
{
	#region Snapshot Filters

	public Optional<IReadOnlyList<SalesOrderClaimBookingState>> BookingStates { get; set; }
	public Optional<Range<DateTimeOffset?>> CreatedAt { get; set; }
	public Optional<IReadOnlyList<int>> CustomerActorIds { get; set; }
	public Optional<bool> IncludeDeleted { get; set; }
	public Optional<IReadOnlyList<int>> ProductIds { get; set; }
	public Optional<StringFilter> PurchaseInvoiceIdentifier { get; set; }
	public Optional<IReadOnlyList<int>> PurchaseInvoiceIds { get; set; }
	public Optional<StringFilter> SalesOrderIdentifier { get; set; }
	public Optional<IReadOnlyList<int>> SalesOrderIds { get; set; }
	public Optional<string> SearchPattern { get; set; }
	/// <summary>
	/// A plain list rather than Optional. The constructor sets it to an empty collection, so it is
	/// non-null after construction.
	/// </summary>
	public IList<SalesOrderClaimSortInfo> SortInfo { get; set; }
	public Optional<IReadOnlyList<SalesOrderClaimState>> States { get; set; }
	public Optional<IReadOnlyList<int>> SupplierActorIds { get; set; }
	#endregion

	#region Result Properties

	public required int Count { get; set; }
	public required int Offset { get; set; }
	public bool? IncludeOverallEntryCount { get; set; }

	#endregion

	public GetSalesOrderClaimsPageRequest()
	{
		// The empty collection expression targeting IList<T> creates a mutable List<T>.
		SortInfo = [];
	}
}
