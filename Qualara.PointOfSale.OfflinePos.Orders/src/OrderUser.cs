namespace Qualara.PointOfSale.OfflinePos.Orders;

/// <summary>
/// An employee the order screens act for. <see cref="Id"/> identifies the
/// employee; <see cref="Name"/> is the display name.
/// </summary>
public sealed record OrderUser(int Id, string Name);
