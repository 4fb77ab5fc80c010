/*
 * Holds one availability row with stock, reserved and available counts for a product in an
 * organizational unit, plus nullable instance, location and variant ids.
 */
using Qualara.Core.Contract.Api;
using System.Diagnostics;

namespace Qualara.Inventory.Web.ServiceClients
{
    [DebuggerDisplay("InventoryItemAvailabilityInLocationViewEntry Id={Id}")]
    public class InventoryItemAvailabilityInLocationViewEntry
    {
        /// <summary>
        /// AvailableCount is stored as given and is not computed from StockCount and ReservedCount
        /// here.
        /// </summary>
        public decimal AvailableCount { get; set; }
        public int Id { get; set; }
        public int OrganizationalUnitId { get; set; }
        public int ProductId { get; set; }
        public int? ProductInstanceId { get; set; }
        public int? ProductLocationId { get; set; }
        public int? ProductVariantId { get; set; }
        public decimal ReservedCount { get; set; }
        public decimal StockCount { get; set; }
    }
}
