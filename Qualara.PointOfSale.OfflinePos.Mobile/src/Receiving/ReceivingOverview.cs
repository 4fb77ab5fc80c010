/*
 * Immutable snapshot of receipts and orders to receive, with an optional fetch time.
 */
namespace Qualara.PointOfSale.OfflinePos.Mobile.Receiving
{
    public sealed record ReceivingOverview(
        IReadOnlyList<ReceiptView> Receipts,
        IReadOnlyList<OrderToReceive> Orders,
        DateTimeOffset? FetchedAt);
}
