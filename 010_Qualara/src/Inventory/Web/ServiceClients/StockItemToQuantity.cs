/*
 * Pairs a stock item in an organizational unit with a quantity.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    public class StockItemToQuantity
    {
        public decimal Quantity { get; set; }

        public StockItemAndOrganizationalUnit StockItemAndOrganizationalUnit { get; set; } = default!;
    }
}
