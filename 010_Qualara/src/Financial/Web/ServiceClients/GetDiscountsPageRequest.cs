/*
 * Paged request for discounts, optionally narrowed by discount, customer, supplier, actor group
 * and organizational unit ids and by discount filters to include or exclude; the required Offset
 * and Count select the page, and it has no sort list.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;


namespace Qualara.Financial.Web.ServiceClients
{
	public class GetDiscountsPageRequest : IRequest, IGetEntryPageRequestBase
	{
		public Optional<List<int>> ActorGroupIds { get; set; }

		public required int Count { get; set; }

		public Optional<List<int>> CustomerIds { get; set; }

		public Optional<List<int>> DiscountIds { get; set; }

		public Optional<IList<IDiscountFilter>> FiltersToExclude { get; set; }

		public Optional<IList<IDiscountFilter>> FiltersToInclude { get; set; }

		public bool? IncludeOverallEntryCount { get; set; }

		public required int Offset { get; set; }

		public Optional<List<int>> OrganizationalUnitIds { get; set; }

		public Optional<List<int>> SupplierIds { get; set; }
	}
}
