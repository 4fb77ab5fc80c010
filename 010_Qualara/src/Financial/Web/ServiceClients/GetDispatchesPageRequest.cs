/*
 * Paged, sortable request for dispatches, with optional filters on states, customer, operator,
 * sales order and invoice links, products, instances, units, dates, identifier and total ranges,
 * and a search pattern.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
	public class GetDispatchesPageRequest : IRequest, IGetEntryPageRequestBase
	{
		public required int Count { get; set; }

		public Optional<Range<DateTimeOffset?>> CreatedAt { get; set; }

		public Optional<int> CustomerId { get; set; }

		public Optional<IList<DispatchState>> DispatchStates { get; set; }

		public Optional<bool> ExcludeZeroTotal { get; set; }

		public bool? IncludeOverallEntryCount { get; set; }

		public Optional<int> InvoiceId { get; set; }

		public Optional<int> InvoiceItemId { get; set; }

		public Optional<Range<int?>> NumericIdentifier { get; set; }

		public required int Offset { get; set; }

		public Optional<int> OperatorUserId { get; set; }

		public Optional<IList<int>> OrganizationalUnitIds { get; set; }

		public Optional<IList<int>> ProductIds { get; set; }

		public Optional<IList<int>> ProductInstanceIds { get; set; }

		public Optional<int> SalesOrderId { get; set; }

		public Optional<int> SalesOrderItemId { get; set; }

		public Optional<string?> SearchPattern { get; set; }

		public IList<DispatchSortInfo> SortInfo { get; set; }

		/// <summary>
		/// Total filters by a decimal range whose bounds may each be null.
		/// </summary>
		public Optional<Range<decimal?>> Total { get; set; }

		public Optional<Range<DateTimeOffset?>> UpdatedAt { get; set; }

		/// <summary>
		/// Starting SortInfo empty lets callers add sort entries directly; the required Offset and
		/// Count select the page, and the Optional filters keep their defaults until assigned.
		/// </summary>
		public GetDispatchesPageRequest()
		{
			SortInfo = new List<DispatchSortInfo>();
		}
	}
}
