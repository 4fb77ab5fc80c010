namespace Qualara.PointOfSale.OfflinePos.App.Sales;

/// <summary>
/// Points at the sale order line an item was added from.
/// Carried through checkout with the cart line.
/// </summary>
public sealed record SalesOrderSource(int OrderId, long OrderNumber, int ItemId);
