namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// Én linje i afsendelseslisten. <see cref="Identifier"/> er den tekst
/// afsendelsen kendes på.
/// </summary>
public sealed record DispatchRow(
    int Id,
    string Identifier,
    DateTimeOffset? At,
    string State,
    decimal Total,
    bool IsInvoiced);
