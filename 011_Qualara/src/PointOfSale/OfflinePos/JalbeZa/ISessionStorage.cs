namespace Qualara.PointOfSale.OfflinePos.JalbeZa;

/// <summary>
/// Where the session keeps its values, such as tokens, by key.
/// </summary>

public interface ISessionStorage
{
    /// <summary>
    /// Null stands for a key with no value.
    /// </summary>
    string? Get(string key);
    /// <summary>
    /// Passing null as value presumably clears the key.
    /// </summary>
    void Set(string key, string? value);
}
