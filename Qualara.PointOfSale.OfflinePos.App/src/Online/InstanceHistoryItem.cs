using System.Net.Http.Json;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// One row in an instance's ownership / price history.
/// <see cref="Kind"/> is a human-readable label for the event.
/// </summary>
public sealed record InstanceHistoryItem(
    DateTimeOffset? At,
    string Kind,
    string Owner,
    decimal? SalesPrice,
    decimal? CostPrice);
