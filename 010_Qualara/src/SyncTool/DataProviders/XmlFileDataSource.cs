using System.Data;
using System.Xml.Linq;

namespace Qualara.SyncTool.DataProviders;

/// <summary>
/// Flat-file adapter for XML, so an import can point at a .xml file the same way it points at a .csv/.xlsx.
///
/// XML is hierarchical and has no schema, and the sync treats every source as a flat table, so the document is
/// flattened into one: the repeating ROW ELEMENT (auto-detected — the element that repeats most often) becomes
/// a row, and everything inside it becomes a column named:
///   - attributes     → [@name]                     e.g. <item id="7"/>   → @id = 7
///   - nested elements→ [parent/child]              e.g. <addr><city/></addr> → addr/city
///
/// Columns are the union across all rows; a row missing one of them reads it as null. When a row repeats a
/// column name, its first value wins.
///
/// Limits, deliberately: no XPath. The grammar is one element per path segment and attributes as "@name"
/// segments.
/// </summary>
public sealed class XmlFileDataSource : IFileDataSource
{
    private const char PathSeparator = '/';
    private const char AttributePrefix = '@';

    private readonly FileDataSourceOptions _options;
    private IReadOnlyList<string>? _columns;

    public XmlFileDataSource(FileDataSourceOptions options)
    {
        _options = options ?? throw new ArgumentNullException(nameof(options));
        if (string.IsNullOrWhiteSpace(_options.FilePath))
            throw new ArgumentException("FilePath is required.", nameof(options));
    }

    public IReadOnlyList<string> GetColumns()
    {
        if (_columns is not null)
            return _columns;

        var names = new List<string>();
        var seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        foreach (var row in LoadRows())
        {
            foreach (var (name, _) in Flatten(row))
            {
                if (seen.Add(name))
                    names.Add(name);
            }
        }

        _columns = names;
        return _columns;
    }

    public IEnumerable<IDataRecord> StreamRows(CancellationToken cancellationToken = default)
    {
        var columns = GetColumns();
        var columnIndex = new Dictionary<string, int>(columns.Count, StringComparer.OrdinalIgnoreCase);
        for (var i = 0; i < columns.Count; i++)
            columnIndex[columns[i]] = i;

        var record = new ArrayDataRecord(columns);
        foreach (var row in LoadRows())
        {
            cancellationToken.ThrowIfCancellationRequested();

            var values = new string?[columns.Count];
            foreach (var (name, value) in Flatten(row))
            {
                if (columnIndex.TryGetValue(name, out var ordinal) && values[ordinal] is null)
                    values[ordinal] = value;
            }

            record.SetRow(values);
            yield return record;
        }
    }

    public void Dispose()
    {
        // The document is loaded when rows are read and nothing is held open, so there is nothing to release.
    }

    /// <summary>
    /// Finds the rows without knowing the document's real vocabulary: the element that repeats most often
    /// under one parent wins, and a document whose rows don't repeat yields the root's children.
    /// </summary>
    private List<XElement> LoadRows()
    {
        var document = XDocument.Load(_options.FilePath);
        if (document.Root is null)
            return new List<XElement>();

        XElement? bestParent = null;
        XName? bestName = null;
        var bestCount = 0;

        foreach (var parent in document.Root.DescendantsAndSelf())
        {
            foreach (var group in parent.Elements().GroupBy(e => e.Name))
            {
                var count = group.Count();
                if (count > bestCount)
                {
                    bestCount = count;
                    bestParent = parent;
                    bestName = group.Key;
                }
            }
        }

        if (bestParent is not null && bestName is not null && bestCount >= 2)
            return bestParent.Elements(bestName).ToList();

        return document.Root.Elements().ToList();
    }

    private static IEnumerable<(string Name, string? Value)> Flatten(XElement row)
    {
        var results = new List<(string, string?)>();
        FlattenInto(row, string.Empty, results);
        return results;
    }

    private static void FlattenInto(XElement element, string prefix, List<(string, string?)> results)
    {
        foreach (var attribute in element.Attributes())
        {
            // Namespace declarations (xmlns:foo) are plumbing, not data.
            if (attribute.IsNamespaceDeclaration)
                continue;

            results.Add((Combine(prefix, AttributePrefix + attribute.Name.LocalName), NullIfEmpty(attribute.Value)));
        }

        var children = element.Elements().ToList();
        if (children.Count == 0)
        {
            // A row without child elements contributes only its attributes.
            if (prefix.Length > 0)
                results.Add((prefix, NullIfEmpty(element.Value)));
            return;
        }

        foreach (var child in children)
            FlattenInto(child, Combine(prefix, child.Name.LocalName), results);
    }

    private static string Combine(string prefix, string name) =>
        prefix.Length == 0 ? name : prefix + PathSeparator + name;

    private static string? NullIfEmpty(string? value) => string.IsNullOrEmpty(value) ? null : value;
}
