/*
 * Requests the organizational unit ids tied to the required stock organizational unit id.
 */
using Qualara.Core.Contract.Api.Requests;
namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetOrganizationalUnitIdsByStockOrganizationalUnitRequest : IRequest
    {
        public required int StockOrganizationalUnitId { get; set; }
    }
}
