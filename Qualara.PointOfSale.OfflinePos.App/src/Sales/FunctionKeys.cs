using Qualara.PointOfSale.OfflinePos.Store;

namespace Qualara.PointOfSale.OfflinePos.App.Sales;

/// <summary>
/// Hvad en funktionstast gør i salgsbilledet — pr. kasse. Vælges ikke nogen, virker tasten som altid.
/// Gemmes som tast→"action|mål".
/// </summary>
public sealed record FunctionKeyAction(string Key, string Label);

/// <summary>
/// Each key's mapping lives in its own "fkey_" setting. Set with null clears it, so the key falls
/// back to its normal behaviour.
/// </summary>
public sealed class FunctionKeys(Outbox outbox)
{
    /// <summary>De tolv tastetryk sælgeren kan knytte en handling til.</summary>
    public static readonly IReadOnlyList<string> Keys = Enumerable.Range(1, 12).Select(it => $"F{it}").ToList();

    public FunctionKeyAction? Get(string key)
    {
        var raw = outbox.GetSetting("fkey_" + key);
        if (raw is null) return null;
        // Splits on the first '|' only, so a label may itself contain '|'. A stored value with no
        // '|' reads as unmapped.
        var parts = raw.Split('|', 2);
        return parts.Length is 2 ? new FunctionKeyAction(parts[0], parts[1]) : null;
    }

    public void Set(string key, FunctionKeyAction? action) =>
        outbox.SetSetting("fkey_" + key, action is null ? null : action.Key + "|" + action.Label);

    /// <summary>Tastetrykkene der faktisk har noget knyttet til dem.</summary>
    public IReadOnlyList<string> Mapped => Keys.Where(it => Get(it) is not null).ToList();
}
