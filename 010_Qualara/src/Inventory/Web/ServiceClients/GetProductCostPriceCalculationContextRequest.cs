/*
 * Request pairing a product with an organizational unit; the object initializer must set both IDs.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetProductCostPriceCalculationContextRequest: IRequest
    {
        public required int OrganizationalUnitId { get; set; }
        public required int ProductId { get; set; }
    }
}
