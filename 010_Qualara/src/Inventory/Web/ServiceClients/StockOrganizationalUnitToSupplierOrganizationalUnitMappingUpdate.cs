/*
 * Pairs a stock organizational unit id with a supplier organizational unit id.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    public class StockOrganizationalUnitToSupplierOrganizationalUnitMappingUpdate
    {
        public int StockOrganizationalUnitId { get; set; }

        public int SupplierOrganizationalUnitId { get; set; }
    }
}
