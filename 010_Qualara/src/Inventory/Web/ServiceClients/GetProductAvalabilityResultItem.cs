/*
 * Describes one availability row for a product, tied to an organizational unit, a product
 * location, a stock appendix and a stock entry. Count members are non-nullable decimals that
 * default to zero. CostPrice, FifoStockValue, RunningFifoStockValue, SalesPriceVatRate and
 * StockValue are nullable and may be null. ProductInstanceId and ProductVariantId are nullable
 * ints, and the two string members default to null.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetProductAvalabilityResultItem
    {
        public decimal AvailableCount { get; set; }

        public System.DateTimeOffset BookDate { get; set; }

        public decimal? CostPrice { get; set; }

        public decimal Count { get; set; }

        public decimal FifoStockCount { get; set; }

        public decimal? FifoStockValue { get; set; }

        public int OrganizationalUnitId { get; set; }

        public System.DateTimeOffset OriginalStockDate { get; set; }

        public int ProductId { get; set; }

        public int? ProductInstanceId { get; set; }

        public string ProductInstanceSerialNumber { get; set; }

        public int ProductLocationId { get; set; }

        public string ProductVariantDisplayName { get; set; }

        public int? ProductVariantId { get; set; }

        public decimal RunningFifoStockCount { get; set; }

        public decimal? RunningFifoStockValue { get; set; }

        public decimal SalesPrice { get; set; }

        public decimal? SalesPriceVatRate { get; set; }

        public int StockAppendixId { get; set; }

        public System.DateTimeOffset StockDate { get; set; }

        public int StockEntryId { get; set; }

        public decimal? StockValue { get; set; }
    }
}
