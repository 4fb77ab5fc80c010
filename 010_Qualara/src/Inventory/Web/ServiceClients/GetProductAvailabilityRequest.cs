/*
 * Asks for the availability of the required StockItem, optionally within one organizational unit.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetProductAvailabilityRequest : IRequest
    {
        public Optional<int> OrganizationalUnitId { get; set; }

        public required StockItem ProductIdentifier { get; set; }
    }
}
