/*
 * Requests the attribute values of the product with the required ProductId.
 */
using Qualara.Core.Contract.Api.Requests;
namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetProductAttributeValuesRequest : IRequest
    {
        public required int ProductId { get; set; }
    }
}
