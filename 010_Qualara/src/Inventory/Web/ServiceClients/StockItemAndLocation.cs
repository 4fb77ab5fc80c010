/*
 * Identifies stock by product, optional variant and instance, instance serial number, location and
 * organizational unit, with an optional stock date.
 */
using System;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class StockItemAndLocation
    {
        public int? InstanceId { get; set; }

        public string? InstanceSerialNumber { get; set; }

        public int LocationId { get; set; }

        public int OrganizationalUnitId { get; set; }

        public int ProductId { get; set; }

        public DateTimeOffset? StockDate { get; set; }

        public int? VariantId { get; set; }
    }
}
