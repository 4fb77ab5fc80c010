using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.DataProviders;

/// <summary>
/// Resolves the active step's destination/source mappings into <see cref="MappedColumn"/>s
/// pointing at ordinals of a source schema.
/// </summary>
public static class MappedColumnBuilder
{
  /// <param name="mappings">Destination/source mappings (the active step's).</param>
  /// <param name="sourceColumns">The source schema's columns, ordinal order.</param>
  /// <param name="onUnmappedSource">
  /// Called for each mapped source column the schema doesn't contain — skipped rather than
  /// failing. Null to ignore.
  /// </param>
  public static List<MappedColumn> Build(IEnumerable<DestinationSourceMapping> mappings,
    IReadOnlyList<string> sourceColumns,
    Action<string>? onUnmappedSource = null)
  {
    // Case-insensitive ordinal lookup by source column name.
    var ordinalByName = new Dictionary<string, int>(sourceColumns.Count, StringComparer.OrdinalIgnoreCase);
    for (var i = 0; i < sourceColumns.Count; i++)
    {
      // Matching ignores case, so "Id" and "ID" collide and only the earlier ordinal is reachable.
      if (!ordinalByName.ContainsKey(sourceColumns[i]))   // first occurrence wins on duplicates
        ordinalByName[sourceColumns[i]] = i;
    }

    var columns = new List<MappedColumn>();
    foreach (var mapping in mappings)
    {
      // Empty and calculated source columns are skipped without calling onUnmappedSource. They
      // read no file column.
      if (string.IsNullOrEmpty(mapping.SourceColumn) || CalculatedSourceColumns.IsCalculated(mapping.SourceColumn))
        continue;

      if (!ordinalByName.TryGetValue(mapping.SourceColumn, out var ordinal))
      {
        onUnmappedSource?.Invoke(mapping.SourceColumn);
        continue;                                        // skip unknown source columns
      }

      // The output order follows the mappings, and MappedDataRecord ordinals index this list.
      columns.Add(new MappedColumn(mapping.DestinationColumn, ordinal, mapping.Prefix, mapping.Postfix));
    }

    return columns;
  }
}
