namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>List-row slice of a stock draft (inventory in / out / removal / count) —
/// what the online App's draft list binds to.</summary>
/// <remarks><see cref="Kind"/> is kept for the list badge; <see cref="IsCount"/> /
/// <see cref="DraftKind"/> describe the draft's kind.</remarks>
public sealed record StockDraftSummary(int Id, string Name, string Kind, int EntriesCount, bool AllowsNegative, bool AllowsZero, bool IsBookedAtOnce)
{
    /// <summary>Whether this is a stock count (inventory taking).</summary>
    public bool IsCount { get; init; }

    /// <summary>The stock-draft kind of this summary.</summary>
    public Inventory.Web.ServiceClients.StockDraftKind DraftKind { get; init; }
}
