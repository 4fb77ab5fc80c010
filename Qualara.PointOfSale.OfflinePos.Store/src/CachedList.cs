/*
 * Value record pairing a read-only list of string keys with their fetch time.
 */
namespace Qualara.PointOfSale.OfflinePos.Store;

public sealed record CachedList(IReadOnlyList<string> Keys, DateTimeOffset FetchedAt);
