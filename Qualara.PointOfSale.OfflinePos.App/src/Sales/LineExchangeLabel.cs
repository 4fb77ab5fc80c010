namespace Qualara.PointOfSale.OfflinePos.App.Sales;

/// <summary>
/// Light-weight reference to a used-device condition classifier.
/// <see cref="Identifier"/> is the catalog code.
/// </summary>
public sealed record LineExchangeLabel(int Id, string Identifier);
