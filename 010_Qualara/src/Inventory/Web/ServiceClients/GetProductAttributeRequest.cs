/*
 * Fetches one product attribute by its required EntityId.
 */
using Qualara.Core.Contract.Api.Requests;
namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetProductAttributeRequest : IRequest
    {
        public required int EntityId { get; set; }
    }
}
