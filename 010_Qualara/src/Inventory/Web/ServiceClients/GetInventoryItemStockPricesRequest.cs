/*
 * Asks for the stock prices of one StockItem at a given Quantity within one organizational unit;
 * all three members are required.
 */
using Qualara.Core.Contract.Api.Requests;
namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetInventoryItemStockPricesRequest : IRequest
    {
        public required int OrganizationalUnitId { get; set; }

        public required decimal Quantity { get; set; }

        public required StockItem StockItem { get; set; }
    }
}
