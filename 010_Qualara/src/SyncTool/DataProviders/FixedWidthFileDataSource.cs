using System.Data;
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.DataProviders;

/// <summary>
/// Reads a fixed-width text file by cutting each line into columns at the configured 1-based
/// character ranges. The per-column <see cref="FixedWidthField.Start"/> and
/// <see cref="FixedWidthField.Length"/> define the column boundaries. Values are trimmed.
/// </summary>
public sealed class FixedWidthFileDataSource : IFileDataSource
{
  private readonly FileDataSourceOptions _options;
  private readonly IReadOnlyList<FixedWidthField> _fields;
  private readonly IReadOnlyList<string> _columns;

  public FixedWidthFileDataSource(FileDataSourceOptions options)
  {
    _options = options ?? throw new ArgumentNullException(nameof(options));
    if (string.IsNullOrWhiteSpace(_options.FilePath))
      throw new ArgumentException("FilePath is required.", nameof(options));

    // Fields with no name or an invalid range are dropped, so column ordinals follow the filtered
    // list, not the configured one.
    _fields = (_options.FixedWidthFields ?? Array.Empty<FixedWidthField>())
      .Where(it => !string.IsNullOrWhiteSpace(it.Name) && it.HasValidRange)
      .ToList();

    _columns = _fields.Select(it => it.Name.Trim()).ToList();
  }

  public IReadOnlyList<string> GetColumns() => _columns;

  public IEnumerable<IDataRecord> StreamRows(CancellationToken cancellationToken = default)
  {
    using var reader = OpenReader(_options.FilePath, _options.CharacterSet);

    // With a header row, the first line is discarded because the column names come from the field
    // configuration.
    if (_options.FirstRowIsHeader)
      _ = reader.ReadLine();

    // One record instance is reused and refilled per row. Consumers must read each row before
    // advancing.
    var record = new ArrayDataRecord(_columns);
    string? line;
    while ((line = reader.ReadLine()) != null)
    {
      cancellationToken.ThrowIfCancellationRequested();

      if (string.IsNullOrWhiteSpace(line))
        continue;

      var values = new string[_fields.Count];
      for (var i = 0; i < _fields.Count; i++)
        values[i] = Cut(line, _fields[i]);
      record.SetRow(values);
      yield return record;
    }
  }

  public const int PreviewLineCount = 100;

  /// <summary>
  /// The first <paramref name="count"/> raw lines of the file, for layout preview — no column
  /// semantics, control characters made visible.
  /// </summary>
  public static IReadOnlyList<string> ReadPreviewLines(string filePath, string? characterSet, int count)
  {
    // The capacity is capped so a huge preview count does not pre-allocate a huge list.
    var lines = new List<string>(Math.Min(count, 1024));
    using var reader = OpenReader(filePath, characterSet);
    while (lines.Count < count && reader.ReadLine() is { } line)
      lines.Add(new string(line.Select(c => char.IsControl(c) ? '·' : c).ToArray()));
    return lines;
  }

  /// <summary>
  /// Start is 1-based. For example, Start 3 and Length 5 on "abcdefghij" yield "cdefg". A range
  /// running past the line end is clipped, and a start beyond it gives null.
  /// </summary>
  private static string? Cut(string line, FixedWidthField field)
  {
    var start = field.Start - 1;                         // configured 1-based character positions
    if (start >= line.Length)
      return null;
    var value = line.Substring(start, Math.Min(field.Length, line.Length - start)).Trim();
    // Blank values become null, so they read as DB null rather than as empty strings.
    return value.Length == 0 ? null : value;
  }

  private static StreamReader OpenReader(string filePath, string? characterSet) =>
    new(filePath, CsvFileDataSource.ResolveEncoding(characterSet), detectEncodingFromByteOrderMarks: true);

  public void Dispose()
  {
    // Streams are opened per StreamRows call (iterator blocks).
  }
}
