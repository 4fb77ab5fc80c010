/*
 * Immutable records carrying stock-count data: a draft list with an optional fetch time, per-draft
 * settings, counted quantities by product and location, and locations.
 */
using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.PointOfSale.OfflinePos.Mobile.Counting;

public sealed record CountDrafts(IReadOnlyList<CountDraft> Drafts, DateTimeOffset? FetchedAt);

public sealed record CountDraft(
    int Id,
    string Name,
    StockDraftKind Kind,
    int EntriesCount,
    bool IsNegativeCountAllowed);

/// <summary>
/// Quantity is a decimal, so a counted amount may be fractional.
/// </summary>
public sealed record CountLine(
    int ProductId,
    int? VariantId,
    string Name,
    string? Identifier,
    int LocationId,
    string LocationName,
    decimal Quantity,
    DateTimeOffset CountedAt);

public sealed record CountLocation(
    int Id,
    string Name);
