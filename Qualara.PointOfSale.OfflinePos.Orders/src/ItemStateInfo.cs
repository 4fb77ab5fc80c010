namespace Qualara.PointOfSale.OfflinePos.Orders;

/// <summary>Just enough of a Finance item state for blocker decisions, detached from the web types.</summary>
public sealed record ItemStateInfo(int Id, string Name, bool IsBlocker);
