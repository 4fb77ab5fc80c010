using System.Text.RegularExpressions;

namespace Qualara.SyncTool.Ai;

/// <summary>
/// Reads the comparison and process files a sync run writes (see ModelController.OpenCompareFile).
/// </summary>
public static class ComparisonFileReader
{
    /// <summary>
    /// The action name in a file name "Process_{step}_{platform}_{tenant}_{unit}_{action}_{ddMMyy}_{hhmmss}_{counter}[_{label}].csv";
    /// null for any other name.
    /// </summary>
    public static string? ActionOf(string fileName)
    {
        var parts = Path.GetFileNameWithoutExtension(fileName).Split('_');
        if (parts.Length < 9 || parts[0] is not ("Process" or "Compare"))
            return null;
        // The action may hold underscores itself, so it runs up to the date and time parts.
        for (var end = 6; end + 1 < parts.Length; end++)
        {
            if (Regex.IsMatch(parts[end], @"^\d{6}$") && Regex.IsMatch(parts[end + 1], @"^\d{6}$"))
                return string.Join("_", parts[5..end]);
        }
        return null;
    }
}
