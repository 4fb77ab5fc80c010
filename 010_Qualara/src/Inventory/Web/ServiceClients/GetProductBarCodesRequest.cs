/*
 * Requests bar codes for the product given by the required ProductId, optionally narrowed by
 * instance and variant ids.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetProductBarCodesRequest : IRequest
    {
        public Optional<int> InstanceId { get; set; }

        public required int ProductId { get; set; }

        public Optional<int> VariantId { get; set; }
    }
}
