/*
 * Looks up a product attribute by its required SystemName string.
 */
using Qualara.Core.Contract.Api.Requests;
namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetProductAttributeBySystemNameRequest : IRequest
    {
        public required string SystemName { get; set; }
    }
}
