/*
 * Holds a refund receipt's id and text. Unlike SaleReceipt, it has no generation time.
 */
using System.Diagnostics;

namespace Qualara.PointOfSale.Web.ServiceClients;

[DebuggerDisplay("SaleRefundReceipt Id={Id}")]
public class SaleRefundReceipt {
    public int Id { get; set; }
    public string Text { get; set; }

    public SaleRefundReceipt() { }
}
