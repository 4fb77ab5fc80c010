/*
 * Holds stock, reserved and available counts split into base products and product instances, plus
 * an available-in-other-locations figure. No totals are computed here.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    public class LocationAvailability
    {
        public decimal AvailableBaseProductsCount { get; set; }
        public decimal AvailableCount { get; set; }
        public decimal AvailableInOtherLocationsCount { get; set; }
        public decimal AvailableProductInstancesCount { get; set; }
        public decimal BaseProductsReservedCount { get; set; }
        public decimal BaseProductsStockCount { get; set; }
        /// <summary>
        /// CurrentAvailability has this same type, so instances can nest, and nothing here stops a
        /// chain or cycle.
        /// </summary>
        public LocationAvailability CurrentAvailability { get; set; }
        public decimal ProductInstancesReservedCount { get; set; }
        public decimal ProductInstancesStockCount { get; set; }
        public decimal ReservedCount { get; set; }
        public decimal StockCount { get; set; }
    }
}
