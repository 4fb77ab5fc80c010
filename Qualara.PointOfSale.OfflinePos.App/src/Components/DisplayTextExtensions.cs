/*
 * Formats amounts and names as short display text: money with two decimals or a dash, and names as
 * up to two uppercase initials.
 */
using System.Linq;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

public static class DisplayTextExtensions
{
    /// <summary>
    /// A null amount shows a dash instead of a number.
    /// </summary>
    public static string ToMoney(this decimal? amount) => amount?.ToString("N2") ?? "–";

    public static string ToMoney(this decimal amount) => amount.ToString("N2");

    /// <summary>
    /// Words whose first character is not a letter or digit are skipped, so "ann -x lee" gives
    /// "AL", and a blank name gives an empty string.
    /// </summary>
    public static string ToInitials(this string name) =>
        string.Concat(
            name.Split(' ', System.StringSplitOptions.RemoveEmptyEntries)
                .Where(it => System.Char.IsLetterOrDigit(it[0]))
                .Take(2)
                .Select(it => System.Char.ToUpperInvariant(it[0])));
}
