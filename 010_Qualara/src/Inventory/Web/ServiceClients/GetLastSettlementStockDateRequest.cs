/*
 * Asks for the last settlement stock date of the required StockItemAndOrganizationalUnit.
 */
using Qualara.Core.Contract.Api.Requests;
namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetLastSettlementStockDateRequest : IRequest
    {
        public required StockItemAndOrganizationalUnit StockItem { get; set; }
    }
}
