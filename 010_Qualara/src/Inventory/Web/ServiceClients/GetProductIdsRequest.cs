/*
 * Request for product IDs matching a required filter model, with an optional OuId value.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetProductIdsRequest: IRequest
    {
        public required ProductFilterModel Filter { get; set; }
        public Optional<int> OuId { get; set; }
    }
}
