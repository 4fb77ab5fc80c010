/*
 * One refunded line: the SaleItem, the quantity and amount refunded, and an optional owning
 * SaleRefund.
 */
using System.Diagnostics;

namespace Qualara.PointOfSale.Web.ServiceClients;

[DebuggerDisplay("SaleRefundItem Id={Id}")]
public class SaleRefundItem {
    public decimal Amount { get; set; }
    public int Id { get; set; }
    public SaleRefund? Owner { get; set; }
    public decimal Quantity { get; set; }
    public SaleItem SaleItem { get; set; }

    public SaleRefundItem() { }

}
