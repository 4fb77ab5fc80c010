/*
 * Names one product instance and a rental source, and every initializer must set both members.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetProductInstanceRentalBySourceRequest : IRequest
    {
        public required int InstanceId { get; set; }

        public required ProductInstanceRentalSource Source { get; set; }
    }
}
