/*
 * Carries every SaleGroupingSourceBase field plus OwnerId and SaleItemId links. It repeats those
 * fields instead of inheriting them, so a change to one shape is not reflected in the other
 * automatically.
 */
using System.Diagnostics;
using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients;

[DebuggerDisplay("SaleItemGroupingSource Id={Id}")]
public class SaleItemGroupingSource {
    public decimal? CostPrice { get; set; }
    public string DisplayName { get; set; }
    public int Id { get; set; }
    public bool IsPrintNeeded { get; set; }
    public SaleItemStockLocation Location { get; set; }
    public int OwnerId { get; set; }
    public decimal Price { get; set; }
    public string ProductIdentifier { get; set; }
    public ProductKind ProductKind { get; set; }
    public decimal Quantity { get; set; }
    public int SaleItemId { get; set; }
    public StockItemReference? StockItem { get; set; }

    public SaleItemGroupingSource() { }

}
