using System.Diagnostics;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Defines the mapping of a stock organizational unit to the supplier organizational unit.
    /// </summary>
    [DebuggerDisplay($"StockOrganizationalUnitToSupplierOrganizationalUnitMapping Id={{{nameof(Id)}}}")]
    public class StockOrganizationalUnitToSupplierOrganizationalUnitMapping
    {
        public int Id { get; set; }

        public int StockOrganizationalUnitId { get; set; }

        public int SupplierOrganizationalUnitId { get; set; }
    }
}
