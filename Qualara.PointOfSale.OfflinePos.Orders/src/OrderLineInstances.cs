namespace Qualara.PointOfSale.OfflinePos.Orders;

/// <summary>
/// Pairs an instance id with its product, optional variant and display text.
/// </summary>
public sealed record OrderInstanceOption(int Id, int ProductId, int? VariantId, string Text);

/// <summary>
/// Marks whether a cost instance hit is in stock.
/// </summary>
public sealed record CostInstanceHit(OrderInstanceOption Instance, bool InStock);

/// <summary>
/// Ordrens tilstand, da ændringen blev gemt.
/// </summary>
public sealed record OrderStatePrecondition(Qualara.Financial.Web.ServiceClients.SalesOrderState? State);
