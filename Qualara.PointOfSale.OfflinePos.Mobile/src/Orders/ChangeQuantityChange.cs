namespace Qualara.PointOfSale.OfflinePos.Mobile.Orders;

/// <summary>
/// Payload of one quantity-change journal entry: one line of one sales order and the intended quantity.
/// </summary>
/// <param name="OrderId">The sales order in Sapera.</param>
/// <param name="ItemId">The order line to change.</param>
/// <param name="Name">Product name, for the messages the operator may see.</param>
/// <param name="FromQuantity">The quantity the kiosk read the line at; a moved line is not changed.</param>
/// <param name="Quantity">The intended quantity.</param>
public sealed record ChangeQuantityChange(int OrderId, int ItemId, string Name, decimal FromQuantity, decimal Quantity);
