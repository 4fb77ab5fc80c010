using System.Globalization;

namespace Qualara.SyncTool.DataProviders;

/// <summary>
/// Locates the header row by its 1-based number or by scanning the first rows for its text (with
/// <see cref="CleanHeader"/>'s whitespace normalization applied to the needle and every cell).
/// </summary>
public static class HeaderRowLocator
{
  /// <summary>How many leading rows a header-text search scans.</summary>
  public const int SearchRows = 100;

  /// <summary>Setting value that enables heuristic detection.</summary>
  public const string Auto = "auto";

  /// <summary>
  /// Resolve the setting into a preamble length (0-based count of rows above the header).
  /// A number selects that row; text selects the first row containing a matching cell; "auto"
  /// uses <see cref="FindAuto"/>. A number beyond the scanned rows or pointing at an empty row,
  /// and text that no row contains, fall back to a suggested header row (or 0) and flag
  /// <paramref name="textNotFound"/>.
  /// </summary>
  public static int Resolve(string? setting, Func<IEnumerable<IReadOnlyList<string>>> firstRows, out bool textNotFound)
  {
    textNotFound = false;
    setting = setting?.Trim();
    if (string.IsNullOrEmpty(setting))
      return 0;

    // The number, text and fallback paths all see only the first SearchRows rows.
    var rows = firstRows().Take(SearchRows).ToList();

    if (int.TryParse(setting, NumberStyles.Integer, CultureInfo.InvariantCulture, out var rowNumber))
    {
      // 1 = the first row, so the preamble is the rows above it.
      var headerIndex = Math.Max(0, rowNumber - 1);
      if (headerIndex >= rows.Count || FilledCount(rows[headerIndex]) == 0)
      {
        textNotFound = true;
        // If the numbered row is out of range or empty, it falls back to the suggested row, or to
        // row 0 when there is no suggestion.
        return Suggest(rows)?.Row ?? 0;
      }
      return headerIndex;
    }

    if (string.Equals(setting, Auto, StringComparison.OrdinalIgnoreCase))
      return FindAuto(rows);

    var needle = CleanHeader(setting);
    for (var index = 0; index < rows.Count; index++)
      if (rows[index].Any(cell => cell != null && string.Equals(CleanHeader(cell), needle, StringComparison.OrdinalIgnoreCase)))
        return index;

    textNotFound = true;
    return Suggest(rows)?.Row ?? 0;
  }

  /// <summary>Trim a column/header name and collapse internal whitespace.</summary>
  public static string CleanHeader(string name) =>
    string.Join(' ', name.Split((char[])null!, StringSplitOptions.RemoveEmptyEntries));

  /// <summary>
  /// Heuristic header detection: the first row with the most filled cells among the given
  /// rows (first wins ties). Row 0 if no row is filled.
  /// </summary>
  public static int FindAuto(IReadOnlyList<IReadOnlyList<string>> rows)
  {
    var filled = rows.Select(FilledCount).ToList();
    var best = filled.Count > 0 ? filled.Max() : 0;
    // IndexOf returns the first row at the maximum, which gives the documented first-wins tie
    // rule.
    return best == 0 ? 0 : filled.IndexOf(best);
  }

  /// <summary>
  /// A proposed header row + title for the configuration hint, or null when the file
  /// already parses cleanly (row 0 holds a header and nothing is mangled above it).
  /// </summary>
  public static (int Row, string Title)? Suggest(IReadOnlyList<IReadOnlyList<string>> rows)
  {
    var row = FindAuto(rows);
    if (row == 0)
      return null;

    // A sparse row 0 over a fuller header means the header really would have been mangled.
    var headerCells = FilledCount(rows[row]);
    // No suggestion is made if any row above has at least half as many filled cells. For example,
    // against a 10-cell header, a 5-cell row above suppresses it.
    if (rows.Take(row).Any(r => FilledCount(r) * 2 >= headerCells))
      return null;

    var title = rows[row]
      .Select(cell => cell == null ? null : CleanHeader(cell))
      .FirstOrDefault(cell => !string.IsNullOrEmpty(cell));
    // A header row whose cells are all blank gives no title, and therefore no suggestion.
    return title == null ? null : (row, title);
  }

  private static int FilledCount(IReadOnlyList<string> row) => row.Count(cell => !string.IsNullOrWhiteSpace(cell));
}
