/*
 * Pairs an organizational unit id with a stock organizational unit id.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    public class StockOuSettingUpdate
    {
        public int OrganizationalUnitId { get; set; }

        public int StockOrganizationalUnitId { get; set; }
    }
}
