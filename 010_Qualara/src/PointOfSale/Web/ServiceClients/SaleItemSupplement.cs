/*
 * Describes one supplement on a sale item. It gives the supplement's order within its set and the
 * order of that set, an allowed quantity range, a default quantity and the chosen quantity.
 */
using System.Diagnostics;
using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients;

[DebuggerDisplay("SaleItemSupplement Id={Id}")]
public class SaleItemSupplement {
    public decimal? CostPrice { get; set; }
    public int DefaultQuantity { get; set; }
    public string DisplayName { get; set; }
    public int Id { get; set; }
    /// <summary>
    /// MinQuantity, MaxQuantity, DefaultQuantity and Quantity are ints, unlike the decimal
    /// quantities on sale items, so a count such as 1.5 cannot be stored.
    /// </summary>
    public int MaxQuantity { get; set; }
    public int MinQuantity { get; set; }
    public int OrderInSet { get; set; }
    public int OrderOfSet { get; set; }
    public int OwnerId { get; set; }
    public decimal Price { get; set; }
    public string ProductIdentifier { get; set; }
    public ProductKind ProductKind { get; set; }
    public int Quantity { get; set; }
    public int SaleItemId { get; set; }
    public StockItemReference? StockItem { get; set; }
    public int? SupplementId { get; set; }
    public SaleSupplementKind SupplementKind { get; set; }

    public SaleItemSupplement() { }

}
