/*
 * Maps an organizational unit id to a stock organizational unit id.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    public class StockOrganizationalUnitMappingEntry
    {
        public int OrganizationalUnitId { get; set; }

        public int StockOrganizationalUnitId { get; set; }
    }
}
