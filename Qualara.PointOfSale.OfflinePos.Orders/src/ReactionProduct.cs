namespace Qualara.PointOfSale.OfflinePos.Orders;

/// <summary>
/// A recommended product carried on an add-note / reaction: just a product id
/// and a quantity.
/// </summary>
public sealed record ReactionProduct(int ProductId, decimal Quantity);
