/*
 * One page of customer subscriptions plus an optional overall count; Entries starts empty, so an
 * empty page needs no null check.
 */
using Qualara.Core.Contract.Api.Response.Result;


namespace Qualara.Financial.Web.ServiceClients
{
	public class GetCustomerSubscriptionsPageResult : IPageResult<CustomerSubscription>
	{
		public IList<CustomerSubscription> Entries { get; set; }
		public int? OverallEntryCount { get; set; }

		public GetCustomerSubscriptionsPageResult()
		{
			Entries = new List<CustomerSubscription>();
		}
	}
}
