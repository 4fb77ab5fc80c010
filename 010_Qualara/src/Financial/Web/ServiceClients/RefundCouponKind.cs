namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// The numbers are fixed from 1, and each kind names the POS operation that created the coupon.
/// </summary>
public enum RefundCouponKind
{
    /// <summary>
    /// Refund or reduce POS deposit
    /// </summary>
    PosSale = 1,

    /// <summary>
    /// Refund POS purchase or claim
    /// </summary>
    PosSaleRefund = 2,

    /// <summary>
    /// Refund Pos claim
    /// </summary>
    PosClaim = 3,
}
