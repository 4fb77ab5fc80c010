using Qualara.PointOfSale.OfflinePos.Store;

namespace Qualara.PointOfSale.OfflinePos.Orders;

/// <summary>
/// An <see cref="IOrderCache"/> over the local cache's <c>orders</c> segment, keyed on the caller's key.
/// </summary>
public sealed class LocalOrderCache(LocalCache cache) : IOrderCache
{
	/// <summary>
	/// A missing entry yields null.
	/// </summary>
	public string? Get(string key) => cache.Get("orders", key)?.Payload;

	public void Put(string key, string value) => cache.Put("orders", key, value);
}
