using System.Text.RegularExpressions;

namespace Qualara.PointOfSale.OfflinePos.App.Sales;

/// <summary>Recognition helpers for keyboard-wedge scans of object labels.</summary>
public static partial class ScanCode
{
    /// <summary>
    /// Control labels open with <c>?</c>. A wedge scanner typing in a mismatched
    /// keyboard layout can send an underscore instead. A code shaped
    /// <c>_&lt;letter&gt;&lt;letter or digit&gt;</c> gets its <c>?</c> back;
    /// other codes are returned unchanged.
    /// </summary>
    public static string Normalize(string code) =>
        MisreadPrefix().IsMatch(code) ? "?" + code[1..] : code;

    /// <summary>
    /// Only the first two characters after the underscore are checked, so "_Ab123" becomes "?Ab123"
    /// while "_1x" or a lone "_" stay as scanned.
    /// </summary>
    [GeneratedRegex(@"^_[A-Za-z][A-Za-z0-9]")]
    private static partial Regex MisreadPrefix();
}
