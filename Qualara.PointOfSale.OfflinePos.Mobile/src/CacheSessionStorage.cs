using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Store;

namespace Qualara.PointOfSale.OfflinePos.Mobile;

/// <summary>
/// Keeps the Sapera session across restarts by storing its values
/// in the local-cache settings.
/// </summary>
public sealed class CacheSessionStorage : ISessionStorage
{
    private readonly LocalCache _cache;

    public CacheSessionStorage(LocalCache cache) =>
        _cache = cache;

    /// <summary>
    /// Session values share the settings store with app settings such as "language", so session
    /// keys must stay distinct from them.
    /// </summary>
    public string? Get(string key) =>
        _cache.GetSetting(key);

    public void Set(string key, string? value) =>
        _cache.SetSetting(key, value);
}
