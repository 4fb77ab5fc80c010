namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// Identifier for incoming (online) exchange number label.
/// </summary>
public sealed record ExchangeLabelNumber(int Id, string Identifier, int NumericIdentifier);
