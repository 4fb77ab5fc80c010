using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.App.Components.Grid;

/// <summary>
/// A status mark resolved to a semantic tone and an icon identifier.
/// </summary>
public sealed record StatusMark(string Tone, string? Icon = null);

/// <summary>
/// App wrapper extensions for <see cref="StockLevel"/>: the status mark and the localized name.
/// </summary>
public static class StockLevelGridExtensions
{
    /// <summary>
    /// The <see cref="StatusMark"/> for a <see cref="StockLevel"/>; a tone without an icon.
    /// </summary>
    public static StatusMark Mark(this StockLevel level) => level switch
    {
        StockLevel.None => new StatusMark("danger", null),
        StockLevel.Low => new StatusMark("warn", null),
        StockLevel.InStock => new StatusMark("ok", null),
        _ => throw ExhaustiveMatching.ExhaustiveMatch.Failed(level),
    };

    /// <summary>
    /// Translated caption for a stock level, looked up in t by its source text. A value outside the
    /// three named levels, such as a cast integer, throws from the default arm instead of yielding
    /// an empty label, matching the behaviour of Mark.
    /// </summary>
    public static string Name(this StockLevel level, Texts t) => level switch
    {
        StockLevel.None => t["Ikke på lager"],
        StockLevel.Low => t["Lav beholdning"],
        StockLevel.InStock => t["På lager"],
        _ => throw ExhaustiveMatching.ExhaustiveMatch.Failed(level),
    };
}
