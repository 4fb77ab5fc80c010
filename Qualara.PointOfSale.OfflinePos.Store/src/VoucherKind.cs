/*
 * VoucherClient.Path turns GiftCard into "giftcard" and any other kind into "refundcoupon" in
 * request paths.
 */
namespace Qualara.PointOfSale.OfflinePos.Store;

public enum VoucherKind
{
    GiftCard = 1,
    RefundCoupon = 2,
}
