/*
 * Request for customer subscriptions that are candidates to run, optionally narrowed by actor,
 * customer subscription and subscription ids and by subscription kind.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
	public class GetCustomerSubscriptionsCandidatesToRunRequest : IRequest
	{
		public Optional<IList<int>> ActorIds { get; set; }

		public Optional<IList<int>> CustomerSubscriptionIds { get; set; }

		public Optional<SalesSubscriptionKind> Kind { get; set; }

		public Optional<IList<int>> SubscriptionIds { get; set; }
	}
}
