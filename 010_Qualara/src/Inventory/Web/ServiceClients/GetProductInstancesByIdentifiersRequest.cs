/*
 * Lists the required identifiers of the product instances to fetch, typed as a concrete
 * List<string>, with Optional properties to load.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetProductInstancesByIdentifiersRequest : IRequest
    {
        public required List<string> Identifiers { get; set; }

        public Optional<ProductInstanceProperties> PropertiesToLoad { get; set; }
    }
}
