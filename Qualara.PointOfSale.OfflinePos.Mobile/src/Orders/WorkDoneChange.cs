/*
 * Payload recorded in the journal when an order is marked work done.
 */
namespace Qualara.PointOfSale.OfflinePos.Mobile.Orders;

public sealed record WorkDoneChange(
    int OrderId,
    string Identifier);
