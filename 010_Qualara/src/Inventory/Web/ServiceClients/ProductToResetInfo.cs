namespace Qualara.Inventory.Web.ServiceClients;

/// <summary>
/// Represents a product which has been counted as too few or too much at a product location and should be reset.
/// </summary>
public class ProductToResetInfo
{
    public string? CategoryDisplayName { get; set; }

    /// <summary>
    /// Counted difference to reset at the location; decimal allows fractional quantities.
    /// </summary>
    public decimal Count { get; set; }

    public string DisplayName { get; set; }

    public int Id { get; set; }

    public string Identifier { get; set; }

    public string? LocationDisplayName { get; set; }

    public int OrganizationalUnitId { get; set; }

    public int ProductLocationId { get; set; }

    /// <summary>
    /// Null when the count applies to the product without a variant.
    /// </summary>
    public int? ProductVariantId { get; set; }

    public string? SerialNumber { get; set; }

    public int? SupplierActorId { get; set; }

    public string? VariantDisplayName { get; set; }
}
