namespace Qualara.PointOfSale.OfflinePos.Orders;

/// <summary>An individually toggleable setting offered by an order's kind, keyed by <see cref="Id"/>.</summary>
public sealed record OrderOption(int Id);
