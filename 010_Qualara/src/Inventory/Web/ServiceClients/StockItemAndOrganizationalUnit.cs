/*
 * Places a stock item in an organizational unit, with the product location id wrapped in Optional.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class StockItemAndOrganizationalUnit
    {
        public int OrganizationalUnitId { get; set; }

        public Optional<int> ProductLocationId { get; set; }

        public StockItem StockItem { get; set; } = default!;
    }
}
