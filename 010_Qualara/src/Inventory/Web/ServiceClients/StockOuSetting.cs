/*
 * Maps an organizational unit to its stock organizational unit under a setting Id, which the
 * debugger displays.
 */
using System.Diagnostics;

namespace Qualara.Inventory.Web.ServiceClients
{
    [DebuggerDisplay($"StockOuSetting Id={{{nameof(Id)}}}")]
    public class StockOuSetting
    {
        public int Id { get; set; }

        public int OrganizationalUnitId { get; set; }

        public int StockOrganizationalUnitId { get; set; }
    }
}
