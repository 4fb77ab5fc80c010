/*
 * Pairs one stock entry with a quantity.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    public class StockEntryActualAvailabilityItem
    {
        public StockEntry Entry { get; set; } = default!;

        public decimal Quantity { get; set; }
    }
}
