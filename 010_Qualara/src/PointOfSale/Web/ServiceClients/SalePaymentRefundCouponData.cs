/*
 * Links a payment to a refund coupon by id and identifier, plus the id of the coupon withdrawal.
 */
using System.Diagnostics;

namespace Qualara.PointOfSale.Web.ServiceClients;

[DebuggerDisplay("SalePaymentRefundCouponData Id={Id}")]
public class SalePaymentRefundCouponData {
    public int Id { get; set; }
    public int RefundCouponId { get; set; }
    public string RefundCouponIdentifier { get; set; }
    public int RefundCouponWithdrawId { get; set; }

    public SalePaymentRefundCouponData() { }

}
