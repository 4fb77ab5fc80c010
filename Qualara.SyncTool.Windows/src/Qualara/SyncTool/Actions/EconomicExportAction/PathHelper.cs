/*
 * Builds file paths for exported appendix files in an Appendixes folder under a given root, and
 * maps a few MIME types to file extensions.
 */
using System.IO;
using Qualara.Core.Util;

namespace Qualara.SyncTool.Actions.EconomicExportAction;

internal static class PathHelper
{
    private const string AppendixDirectory = "Appendixes";

    public static string BuildAppendixPath(string root, string accountingYear, string entryType,
        string voucherNumber, string extension)
    {
        var dir = Path.Combine(root, AppendixDirectory);
        // This creates the folder if it is missing and succeeds if it already exists.
        Directory.CreateDirectory(dir);
        // For example, year "Y1", type "Sale", an empty voucher and ".pdf" give "Y1_Sale_na.pdf",
        // because the extension is added unchanged.
        var fileName = $"{Sanitize(accountingYear)}_{Sanitize(entryType)}_{Sanitize(voucherNumber)}{extension}";
        return Path.Combine(dir, fileName);
    }

    public static string? ExtensionFromMime(string? mime)
    {
        if (string.IsNullOrWhiteSpace(mime))
        {
            return null;
        }

        // Lowercasing makes the match case-insensitive, so "IMAGE/PNG" gives ".png"; any other
        // type gives null.
        return mime.ToLowerInvariant() switch
        {
            "application/pdf" => ".pdf",
            "image/jpeg" => ".jpg",
            "image/png" => ".png",
            _ => null
        };
    }

    private static string Sanitize(string s)
    {
        if (string.IsNullOrEmpty(s))
        {
            return "na";
        }

        return FileNames.ReplaceInvalidChars(s);
    }
}
