namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// One row in a customer's accounts-receivable ledger.
/// </summary>
public sealed record CustomerEntry(
    DateTimeOffset Date,
    int            AppendixNo,
    string         Invoice,
    string         Text,
    decimal        Amount,
    decimal?       Balance,
    DateTimeOffset? Due,
    bool           IsDraft);
