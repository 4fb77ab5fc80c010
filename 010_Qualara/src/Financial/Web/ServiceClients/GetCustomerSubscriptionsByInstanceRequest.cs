/*
 * Request for a customer's subscriptions tied to one instance, both given by id.
 */
using Qualara.Core.Contract.Api.Requests;


namespace Qualara.Financial.Web.ServiceClients
{
	public class GetCustomerSubscriptionsByInstanceRequest : IRequest
	{
		public required int CustomerActorId { get; set; }

		public required int InstanceId { get; set; }
	}
}
