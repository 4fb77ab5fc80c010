/*
 * Holds a grouping source's product identity and kind, stock location, optional stock item,
 * quantity, price and nullable cost price.
 */
using System.Diagnostics;
using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients;

[DebuggerDisplay("SaleGroupingSourceBase Id={Id}")]
public class SaleGroupingSourceBase {
    /// <summary>
    /// Cost price is nullable, so an unknown cost stays null instead of reading as zero.
    /// </summary>
    public decimal? CostPrice { get; set; }
    public string DisplayName { get; set; }
    public int Id { get; set; }
    public bool IsPrintNeeded { get; set; }
    public SaleItemStockLocation Location { get; set; }
    public decimal Price { get; set; }
    public string ProductIdentifier { get; set; }
    public ProductKind ProductKind { get; set; }
    public decimal Quantity { get; set; }
    public StockItemReference? StockItem { get; set; }

    public SaleGroupingSourceBase() { }

}
