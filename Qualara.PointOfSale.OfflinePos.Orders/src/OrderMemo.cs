namespace Qualara.PointOfSale.OfflinePos.Orders;

/// <summary>The order's note memo. Has no id — an order holds at most one. The body is kept as it is stored;
/// this record does not sanitize it.</summary>
public sealed record OrderMemo(string? Text);
