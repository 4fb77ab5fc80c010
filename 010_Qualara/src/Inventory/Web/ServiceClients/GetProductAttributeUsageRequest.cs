/*
 * Requests usage data for the product attribute with the required ProductAttributeId.
 */
using Qualara.Core.Contract.Api.Requests;
namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetProductAttributeUsageRequest : IRequest
    {
        public required int ProductAttributeId { get; set; }
    }
}
