/*
 * Payment method codes with fixed values 1 to 11; a zero PaymentKind matches no named member.
 */
namespace Qualara.PointOfSale.OfflinePos.Store;

public enum PaymentKind
{
    Cash = 1,
    Card = 2,
    MobilePay = 3,
    NotIntegrated = 4,
    DebtorAccount = 5,
    GiftCard = 6,
    RefundCoupon = 7,
    RefundCouponIssued = 8,
    LoyaltyPoints = 9,
    ForeignCurrency = 10,
    Vipps = 11,
}
