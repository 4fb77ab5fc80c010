/*
 * Requests an availability overview for the product with the required ProductId.
 */
using Qualara.Core.Contract.Api.Requests;
namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetProductAvailabilityOverviewRequest : IRequest
    {
        public required int ProductId { get; set; }
    }
}
