namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// Én rabat i oversigten: navn, beløb som tekst og den periode den gælder i.
/// </summary>
public sealed record DiscountRow(
    int Id,
    string Name,
    string Amount,
    DateTimeOffset? From,
    DateTimeOffset? To);
