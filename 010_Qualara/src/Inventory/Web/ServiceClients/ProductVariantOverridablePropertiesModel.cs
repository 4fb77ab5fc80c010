/*
 * Holds per-unit variant values (cost price, default cost price and enabled flag) tied to a unit
 * and a stock unit.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class ProductVariantOverridablePropertiesModel
{
    public decimal? CostPrice { get; set; }

    public decimal? DefaultCostPrice { get; set; }

    public bool IsEnabled { get; set; }

    public int OrganizationalUnitId { get; set; }

    public int StockOrganizationalUnitId { get; set; }
}
