/*
 * References a refund coupon by id, text identifier and numeric identifier. It has a nullable link
 * back to the SaleRefund, whose RefundCouponReference property has this type.
 */
using System.Diagnostics;

namespace Qualara.PointOfSale.Web.ServiceClients;

[DebuggerDisplay("SaleRefundRefundCouponReference Id={Id}")]
public class SaleRefundRefundCouponReference {
    public int Id { get; set; }
    public int RefundCouponId { get; set; }
    public string RefundCouponIdentifier { get; set; }
    public int RefundCouponNumericIdentifier { get; set; }
    public SaleRefund? SaleRefund { get; set; }

    public SaleRefundRefundCouponReference() { }

}
