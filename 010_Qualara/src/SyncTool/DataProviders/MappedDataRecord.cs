using System.Data;

namespace Qualara.SyncTool.DataProviders;

/// <summary>
/// Wraps a source record and exposes only the mapped columns, in mapping order, with
/// Prefix/Postfix applied and DB nulls returned as null.
/// </summary>
public sealed class MappedDataRecord : SimpleDataRecord
{
  private readonly IDataRecord _source;
  private readonly IReadOnlyList<MappedColumn> _columns;

  public MappedDataRecord(IDataRecord source, IReadOnlyList<MappedColumn> columns)
    : base(columns.Select(c => c.DestinationColumn).ToList())
  {
    _source = source;
    _columns = columns;
  }

  protected override object? GetRawValue(int i)
  {
    var column = _columns[i];
    // DB nulls, and values whose ToString gives null, come back as null without the prefix or
    // postfix, so affixes never wrap a missing value.
    if (_source.IsDBNull(column.SourceOrdinal))
      return null;

    var raw = _source[column.SourceOrdinal]?.ToString();
    if (raw == null)
      return null;

    // Apply the mapping's Prefix/Postfix when either is set.
    if (string.IsNullOrEmpty(column.Prefix) && string.IsNullOrEmpty(column.Postfix))
      return raw;

    // A null prefix or postfix concatenates as an empty string.
    return column.Prefix + raw + column.Postfix;
  }
}
