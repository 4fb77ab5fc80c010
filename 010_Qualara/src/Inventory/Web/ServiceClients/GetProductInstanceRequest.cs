/*
 * Names one product instance by its required Id, with an Optional choice of
 * ProductInstanceProperties to load.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetProductInstanceRequest : IRequest
    {
        public required int Id { get; set; }

        public Optional<ProductInstanceProperties> PropertiesToLoad { get; set; }
    }
}
