namespace Qualara.PointOfSale.OfflinePos.JalbeZa;

/// <summary>Keeps session values in memory and can copy them into another <see cref="ISessionStorage" />.</summary>
public sealed class MemorySessionStorage : ISessionStorage
{
    /// <summary>
    /// A key may hold null, which Get cannot tell apart from a key that was never set.
    /// </summary>
    private readonly Dictionary<string, string?> _values = new Dictionary<string, string?>();

    /// <summary>
    /// A missing key yields null instead of throwing.
    /// </summary>
    public string? Get(string key) => _values.GetValueOrDefault(key);

    /// <summary>
    /// Setting an existing key overwrites its value, so the last write wins.
    /// </summary>
    public void Set(string key, string? value) => _values[key] = value;

    /// <summary>
    /// Copies every entry, null values included; keys already in the target that are absent here
    /// stay as they were.
    /// </summary>
    public void CopyTo(ISessionStorage target)
    {
        foreach (var (key, value) in _values)
            target.Set(key, value);
    }
}
