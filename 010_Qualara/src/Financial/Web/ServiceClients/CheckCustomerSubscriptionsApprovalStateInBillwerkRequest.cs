/*
 * Request carrying one required CustomerSubscriptionId that every initializer must set.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    public class CheckCustomerSubscriptionsApprovalStateInBillwerkRequest : IRequest
    {
        public required int CustomerSubscriptionId { get; set; }
    }
}
