/*
 * Paged query for purchase orders. It has Optional filters over dates, ids, states, organizational
 * units, products and text patterns, plus required Count and Offset. The constructor gives
 * SortInfo an empty list through a collection expression, so sort entries can be appended straight
 * away.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetPurchaseOrdersPageRequest : IRequest, IGetEntryPageRequestBase
{
	#region Snapshot Filters

	public Optional<Range<DateTimeOffset?>> CreatedAt { get; set; }
	public Optional<IList<int>> ExcludeIds { get; set; }
	public Optional<bool> ExcludeZeroTotal { get; set; }
	public Optional<bool> HasItems { get; set; }
	public Optional<Range<int?>> NumericIdentifier { get; set; }
	public Optional<int> OperatorUserId { get; set; }
	public Optional<IList<int>> OrganizationalUnitIds { get; set; }
	public Optional<int> OtherPayerActorId { get; set; }
	public Optional<IList<int>> ProductIds { get; set; }
	public Optional<IList<int>> ProductInstanceIds { get; set; }
	public Optional<IList<PurchaseOrderDeliveryState>> PurchaseOrderDeliveryStates { get; set; }
	public Optional<IList<PurchaseOrderInvoiceState>> PurchaseOrderInvoiceStates { get; set; }
	public Optional<IList<PurchaseOrderState>> PurchaseOrderStates { get; set; }
	public Optional<SalesEntityIds> SalesEntityIds { get; set; }
	public Optional<string> SearchPattern { get; set; }
	public IList<PurchaseOrderSortInfo> SortInfo { get; set; }
	public Optional<string> SubjectPattern { get; set; }
	public Optional<int> SupplierActorId { get; set; }
	public Optional<string> SupplierReferencePattern { get; set; }
	public Optional<Range<decimal?>> Total { get; set; }
	public Optional<Range<DateTimeOffset?>> UpdatedAt { get; set; }

	#endregion

	#region Result Properties

	/// <summary>
	/// Not marked required and not set by the constructor, so it keeps the type's default unless
	/// the caller assigns it.
	/// </summary>
	public PurchaseOrderProperties PropertiesToLoad { get; set; }
	public required int Count { get; set; }
	public required int Offset { get; set; }

	/// <summary>
	/// Nullable bool, not Optional, so unset means null.
	/// </summary>
	public bool? IncludeOverallEntryCount { get; set; }

	#endregion

	public GetPurchaseOrdersPageRequest()
	{
		// For an IList<T> target, the empty collection expression builds a new List<T>, so the
		// list is mutable.
		SortInfo = [];
	}
}
