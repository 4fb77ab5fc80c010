/*
 * Has the same shape as the lookup by identifiers, but it is keyed by a required IList of integer
 * ids.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetProductInstancesByIdsRequest : IRequest
    {
        public required IList<int> Ids { get; set; }

        public Optional<ProductInstanceProperties> PropertiesToLoad { get; set; }
    }
}
