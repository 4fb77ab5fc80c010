/*
 * Declares source-generated regular expressions for spotting email addresses and digit-based
 * identifiers in free text.
 */
using System.Text.RegularExpressions;

namespace Qualara.PointOfSale.OfflinePos.Store;

internal static partial class CustomerDataPolicy
{
    [GeneratedRegex("(?<![\\dA-Za-z])DK[\\s-]?\\d{8}(?!\\d)", RegexOptions.IgnoreCase)]
    private static partial Regex DanishCprRegex();

    /// <summary>
    /// Matches eight digits, each optionally followed by one space or hyphen, with an optional +45
    /// or 0045 prefix, e.g. "+45 12 34 56 78".
    /// </summary>
    [GeneratedRegex("(?<![\\d+])(?:(?:\\+|00)45[\\s-]?)?(?:\\d[\\s-]?){7}\\d(?![\\d])")]
    private static partial Regex DanishPhoneRegex();

    [GeneratedRegex("[^\\s@,;]+@[^\\s@,;]+\\.[^\\s@,;]+")]
    private static partial Regex EmailRegex();
}
