/*
 * Holds per-unit purchase rules for a variant: minimum and maximum quantity, an optional delivery
 * packet size, and whether to warn when that packet size is not met.
 */
using System.Diagnostics;

namespace Qualara.Inventory.Web.ServiceClients;

[DebuggerDisplay("ProductVariantPurchaseQuantitySettings Id={Id}")]
public class ProductVariantPurchaseQuantitySettings
{
    public int? DeliveryPacketSize { get; set; }

    public int Id { get; set; }

    public int MaxQuantity { get; set; }

    public int MinQuantity { get; set; }

    public int OrganizationalUnitId { get; set; }

    public bool WarnIfDeliveryPacketSizeIsNotMet { get; set; }
}
