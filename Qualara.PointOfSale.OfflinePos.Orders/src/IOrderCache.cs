namespace Qualara.PointOfSale.OfflinePos.Orders;

/// <summary>
/// The last fetched copies the order pages fall back to offline, as JSON by key.
/// </summary>
public interface IOrderCache
{
    string? Get(string key);

    void Put(string key, string value);
}
