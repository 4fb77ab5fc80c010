/*
 * References a refund coupon from a sale by id, text identifier and numeric identifier.
 * SaleRefundRefundCouponReference has the same fields but points to a SaleRefund.
 */
using System.Diagnostics;

namespace Qualara.PointOfSale.Web.ServiceClients;

[DebuggerDisplay("SaleRefundCouponReference Id={Id}")]
public class SaleRefundCouponReference {
    public int Id { get; set; }
    public int RefundCouponId { get; set; }
    public string RefundCouponIdentifier { get; set; }
    public int RefundCouponNumericIdentifier { get; set; }
    public Sale? Sale { get; set; }

    public SaleRefundCouponReference() { }
}
