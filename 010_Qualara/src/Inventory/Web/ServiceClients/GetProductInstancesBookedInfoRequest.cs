/*
 * Lists the required ids of the product instances whose booked info is requested.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetProductInstancesBookedInfoRequest : IRequest
    {
        public required IList<int> InstanceIds { get; set; }
    }
}
