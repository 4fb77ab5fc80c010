/*
 * Value record pairing a payload string with the time it was fetched.
 */
namespace Qualara.PointOfSale.OfflinePos.Store;

public sealed record CachedPayload(string Payload, DateTimeOffset FetchedAt);
