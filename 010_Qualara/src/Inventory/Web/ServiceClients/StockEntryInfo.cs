/*
 * Describes one stock entry for accounting and display. It gives the entry id, count, reserved
 * count, cost price and stock item, an optional external reference, and the display names of the
 * product, variant and instance.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    public class StockEntryInfo
    {
        /// <summary>
        /// Each of the three stock account numbers has a nullable Used counterpart further down.
        /// </summary>
        public int AdditionStockAccountNumber { get; set; }

        public int CostOfSalesAccountNumber { get; set; }

        public decimal CostPrice { get; set; }

        public decimal Count { get; set; }

        public int EntryId { get; set; }

        public ExternalStockEntryReference? ExternalReference { get; set; }

        public bool IsAutomaticBookAllowed { get; set; }

        /// <summary>
        /// Nullable, so it may hold no value at all.
        /// </summary>
        public bool? IsUsed { get; set; }

        public string? ProductDisplayName { get; set; }

        public string? ProductInstanceDisplayName { get; set; }

        public int? ProductInstanceId { get; set; }

        public string? ProductInstanceIdentifier { get; set; }

        public string? ProductInstanceSerialNumber { get; set; }

        public string? ProductVariantDisplayName { get; set; }

        public decimal ReservedCount { get; set; }

        public StockItem StockItem { get; set; } = default!;

        public int SubstractionStockAccountNumber { get; set; }

        public int? UsedAdditionStockAccountNumber { get; set; }

        public int? UsedCostOfSalesAccountNumber { get; set; }

        public int? UsedSubstractionStockAccountNumber { get; set; }
    }
}
