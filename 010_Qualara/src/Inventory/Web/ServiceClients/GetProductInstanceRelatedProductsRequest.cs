/*
 * Identifies, by its required ProductInstanceId, the product instance whose related products are
 * requested.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetProductInstanceRelatedProductsRequest : IRequest
    {
        public required int ProductInstanceId { get; set; }
    }
}
