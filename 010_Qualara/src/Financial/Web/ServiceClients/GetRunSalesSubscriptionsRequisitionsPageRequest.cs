/*
 * Paged query for sales-subscription run requisitions. Count and Offset are required,
 * IncludeOverallEntryCount is a nullable bool, and there is an Optional subscription id filter.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients
{
	public class GetRunSalesSubscriptionsRequisitionsPageRequest:	IRequest,
																	IGetEntryPageRequestBase
	{
		public required int Count { get; set; }
		public bool? IncludeOverallEntryCount { get; set; }
		public required int Offset { get; set; }
		public Optional<int> SubscriptionId { get; set; }
	}
}
