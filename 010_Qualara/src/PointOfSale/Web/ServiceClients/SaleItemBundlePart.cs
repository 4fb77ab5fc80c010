/*
 * Describes one bundle part: product identity, print flag, optional stock item, OwnerId and
 * SaleItemId links, and a decimal QuantityPerUnit that allows fractions such as 0.5.
 */
using System.Diagnostics;
using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients;

[DebuggerDisplay("SaleItemBundlePart Id={Id}")]
public class SaleItemBundlePart {
    public string DisplayName { get; set; }
    public int Id { get; set; }
    public bool IsPrintNeeded { get; set; }
    public int OwnerId { get; set; }
    public string ProductIdentifier { get; set; }
    public decimal QuantityPerUnit { get; set; }
    public int SaleItemId { get; set; }
    public StockItemReference? StockItem { get; set; }

    public SaleItemBundlePart() { }

}
