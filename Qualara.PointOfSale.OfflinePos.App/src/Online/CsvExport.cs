/*
 * Builds semicolon-separated CSV text from headers and rows, and wraps it as a base64 data URL
 * that starts with a UTF-8 byte-order mark.
 */
using System.Text;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>Semicolon-separated CSV, UTF-8 with BOM so accents survive.</summary>
public static class CsvExport
{
    public static string Text(IReadOnlyList<string> headers, IEnumerable<IReadOnlyList<string>> rows)
    {
        var sb = new StringBuilder();
        sb.AppendLine(string.Join(';', headers.Select(Field)));
        foreach (var row in rows)
            sb.AppendLine(string.Join(';', row.Select(Field)));
        return sb.ToString();
    }

    public static string DataUrl(IReadOnlyList<string> headers, IEnumerable<IReadOnlyList<string>> rows)
    {
        var bytes = Encoding.UTF8.GetPreamble().Concat(Encoding.UTF8.GetBytes(Text(headers, rows))).ToArray();
        return "data:text/csv;charset=utf-8;base64," + Convert.ToBase64String(bytes);
    }

    private static string Field(string? value)
    {
        var s = value ?? "";
        // A field holding a semicolon, quote or line break is wrapped in quotes with inner quotes
        // doubled, so a"b;c becomes "a""b;c"; null becomes an empty field.
        return s.IndexOfAny([';', '"', '\n', '\r']) < 0 ? s : "\"" + s.Replace("\"", "\"\"") + "\"";
    }
}
