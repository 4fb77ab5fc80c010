/*
 * One source for reserving stock on a sale, with Optional unit, location and sales price
 * overrides.
 */
using Qualara.Core.Contract.Api;
using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class AllocateSaleReserveSource
    {
        public Optional<int> OrganizationalUnitId { get; set; }
        public Optional<int> ProductLocationId { get; set; }
        /// <summary>
        /// Unlike the required StockItem, Quantity is not required and stays 0 if an initializer
        /// omits it.
        /// </summary>
        public decimal Quantity { get; set; }
        public required StockItem StockItem { get; set; }
        public Optional<decimal> SalesPrice { get; set; }
        public Optional<decimal> SalesPriceVatRate { get; set; }
    }
}
