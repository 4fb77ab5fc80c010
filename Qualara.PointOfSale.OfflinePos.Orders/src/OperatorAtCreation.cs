namespace Qualara.PointOfSale.OfflinePos.Orders;

/// <summary>Whether the operator is to be asked at creation.</summary>
public sealed record OperatorAtCreation(bool Ask, bool Force);
