namespace Qualara.PointOfSale.Web.ServiceClients;

/// <summary>
/// OrganizationalUnitId is nullable, so a location need not belong to a unit.
/// </summary>
public class SaleItemStockLocation {
    public string DisplayName { get; set; }
    public int LocationId { get; set; }
    public int? OrganizationalUnitId { get; set; }

    public SaleItemStockLocation() { }
}
