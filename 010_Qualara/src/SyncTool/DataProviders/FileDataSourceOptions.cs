using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.DataProviders;

/// <summary>
/// How a file-based data source should read its source file.
/// </summary>
public sealed class FileDataSourceOptions
{
  /// <summary>Full path to the source file.</summary>
  public required string FilePath { get; init; }

  /// <summary>Delimited text field delimiter (comma, semicolon, pipe, tab). Used by the CSV data source.</summary>
  public string? Delimiter { get; init; }

  /// <summary>
  /// Treat the first row as the header row (its cells become the column names). When
  /// <see cref="HeaderRow"/> is set this is ignored — setting a header row always consumes the
  /// first row as the header and the rest as data.
  /// </summary>
  public bool FirstRowIsHeader { get; init; } = true;

  /// <summary>
  /// Which row holds the column headers — "41" for the 41st row, or the text of the header
  /// itself (located by scanning the first rows). Empty means the first row. Rows above it
  /// are skipped as preamble.
  /// </summary>
  public string? HeaderRow { get; init; }

  /// <summary>Character set / encoding (e.g. UTF-8, ISO-8859-1). Null = auto-detect / default.</summary>
  public string? CharacterSet { get; init; }

  /// <summary>Excel worksheet name. Null = first worksheet. Used by the Excel data source.</summary>
  public string? SheetName { get; init; }

  /// <summary>Decimal separator (comma or dot). Used by data sources when converting decimals.</summary>
  public string? DecimalSeparator { get; init; }

  /// <summary>Fixed width fields. Required for fixed-width sources, ignored by the others.</summary>
  public IReadOnlyList<FixedWidthField>? FixedWidthFields { get; init; }
}
