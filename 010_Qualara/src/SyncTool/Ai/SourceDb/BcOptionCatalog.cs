using System.IO.Compression;
using System.Xml;
using System.Xml.Linq;

namespace Qualara.SyncTool.Ai.SourceDb;

/// <summary>Caption and option codes for one BC field.</summary>
public sealed record BcFieldInfo(string Caption, IReadOnlyList<OptionValue> Options);

/// <summary>
/// Field captions and option codes from the BC metadata in SQL Server.
///
/// The metadata records are read from base tables (ObjectType 1), table
/// extensions (15), enums (16), and enum extensions (17). Captions and options
/// are matched by table and column name, and an enum extension adds the codes
/// it appends to its enum.
/// </summary>
public sealed class BcOptionCatalog
{
    public const int TableObjectType = 1;
    public const int TableExtensionObjectType = 15;
    public const int EnumObjectType = 16;
    public const int EnumExtensionObjectType = 17;

    /// <summary>Prefix marking deflate-compressed metadata.</summary>
    private static readonly byte[] CompressedMarker = [0x02, 0x45, 0x7D, 0x5B];

    /// <summary>Matches a BC field by base-table SQL name, then column.</summary>
    private readonly Dictionary<(string Table, string Column), BcFieldInfo> _byTableField;

    /// <summary>
    /// Fallback for table extension fields, matched by column name alone.
    /// Names defined by more than one extension are left out.
    /// </summary>
    private readonly Dictionary<string, BcFieldInfo> _extensionFieldsByName;

    public static BcOptionCatalog Empty { get; } = new(
        new Dictionary<(string, string), BcFieldInfo>(), new Dictionary<string, BcFieldInfo>());

    private BcOptionCatalog(
        Dictionary<(string Table, string Column), BcFieldInfo> byTableField,
        Dictionary<string, BcFieldInfo> extensionFieldsByName)
    {
        _byTableField = byTableField;
        _extensionFieldsByName = extensionFieldsByName;
    }

    public int Count => _byTableField.Count + _extensionFieldsByName.Count;

    /// <summary>Number of distinct BC base tables captions and options were recovered for.</summary>
    public int TableCount => _byTableField.Keys.Select(it => it.Table).Distinct().Count();

    /// <summary>The caption and option codes of the BC field, or null when unknown.</summary>
    public BcFieldInfo Field(string tableSqlName, string columnSqlName, bool isExtensionColumn)
    {
        // An exact table-and-column match always wins over the extension fallback, even for
        // extension columns.
        if (_byTableField.TryGetValue((Key(tableSqlName), Key(columnSqlName)), out var field)) return field;
        if (isExtensionColumn && _extensionFieldsByName.TryGetValue(Key(columnSqlName), out var extension)) return extension;
        return null;
    }

    /// <summary>The option codes of the BC field, or null when it has none.</summary>
    public IReadOnlyList<OptionValue> Lookup(string tableSqlName, string columnSqlName, bool isExtensionColumn) =>
        Field(tableSqlName, columnSqlName, isExtensionColumn)?.Options;

    /// <summary>
    /// Build the catalog from decoded `dbo.Object` records: the base table
    /// definitions (ObjectType 1), the table extensions (15), and the enums and
    /// their extensions (16/17), joined on enum type ID. Every other record is
    /// skipped.
    /// </summary>
    public static BcOptionCatalog Build(IEnumerable<BcMetadataObject> objects)
    {
        var tables = new List<(string Name, XElement Root)>();
        var extensions = new List<XElement>();
        var enums = new Dictionary<int, List<OptionValue>>();

        foreach (var record in objects)
        {
            var root = TryLoad(record.Metadata);
            if (root is null) continue;

            switch (record.ObjectType)
            {
                case TableObjectType:
                    tables.Add((record.TableName, root));
                    break;
                case TableExtensionObjectType:
                    extensions.Add(root);
                    break;
                case EnumObjectType or EnumExtensionObjectType:
                    // An enum is keyed by its own object ID, an extension by the enum it targets,
                    // so both land in the same list.
                    var enumId = record.ObjectType == EnumObjectType
                        ? record.ObjectId
                        : IntValue(root, "TargetObjectId", "TargetObjectID", "ExtendedEnumId", "EnumTypeId")
                            ?? -1;
                    // An extension naming no target enum is dropped rather than filed under a
                    // guessed ID.
                    if (enumId < 0) break;
                    // Enums and their extensions may arrive in any order; the list is created by
                    // whichever comes first.
                    if (!enums.TryGetValue(enumId, out var values)) enums[enumId] = values = [];
                    values.AddRange(EnumValues(root));
                    break;
            }
        }

        // Tables are resolved only after every record is read, so a field's enum is complete
        // whatever the record order.
        var byTableField = new Dictionary<(string, string), BcFieldInfo>();
        foreach (var (table, root) in tables)
        {
            // A record without a table name falls back to the Name in its metadata; with neither
            // the table is skipped.
            var tableName = table ?? Value(root, "Name");
            if (string.IsNullOrWhiteSpace(tableName)) continue;
            foreach (var (name, info) in Fields(root, enums))
            {
                // A later field with the same SQL name overwrites an earlier one.
                byTableField[(Key(BcTableName.ToSqlName(tableName)), Key(BcTableName.ToSqlName(name)))] = info;
            }
        }

        var extensionFieldsByName = new Dictionary<string, BcFieldInfo>();
        var conflicts = new HashSet<string>();
        foreach (var root in extensions)
        {
            foreach (var (name, info) in Fields(root, enums))
            {
                var key = Key(BcTableName.ToSqlName(name));
                // A name seen twice is kept out entirely, because the fallback cannot tell which
                // extension owns the column.
                if (!extensionFieldsByName.TryAdd(key, info)) conflicts.Add(key);
            }
        }
        foreach (var conflict in conflicts) extensionFieldsByName.Remove(conflict);

        return new BcOptionCatalog(byTableField, extensionFieldsByName);
    }

    /// <summary>Look up an option code, falling back to the raw integer.</summary>
    public static string Decode(IReadOnlyList<OptionValue> options, int value) =>
        options.FirstOrDefault(it => it.Ordinal == value)?.Text ?? value.ToString();

    /// <summary>
    /// Load the metadata XML, inflating it first when it starts with the
    /// compressed marker. Returns null for anything that is not XML.
    /// </summary>
    public static XElement TryLoad(byte[] metadata)
    {
        try
        {
            // The length must exceed the marker so a bare marker with no payload is read as plain
            // XML and fails there.
            if (metadata.Length > CompressedMarker.Length && metadata.AsSpan(0, CompressedMarker.Length).SequenceEqual(CompressedMarker))
            {
                // The inflated bytes start after the four-byte marker; the stream is disposed with
                // the deflate stream.
                using var deflated = new DeflateStream(
                    new MemoryStream(metadata, CompressedMarker.Length, metadata.Length - CompressedMarker.Length),
                    CompressionMode.Decompress);
                return XDocument.Load(deflated).Root;
            }
            using var raw = new MemoryStream(metadata);
            return XDocument.Load(raw).Root;
        }
        catch (Exception ex) when (ex is InvalidDataException or XmlException or IOException)
        {
            return null;
        }
    }

    /// <summary>All `Field` elements below the root, at any nesting depth.</summary>
    private static IEnumerable<(string Name, BcFieldInfo Info)> Fields(XElement root, Dictionary<int, List<OptionValue>> enums)
    {
        foreach (var field in root.Descendants().Where(it => it.Name.LocalName is "Field" or "MetaField"))
        {
            var name = Value(field, "Name");
            if (string.IsNullOrWhiteSpace(name)) continue;

            IReadOnlyList<OptionValue> options = null;
            if (string.Equals(Value(field, "Datatype", "DataType", "Type"), "Option", StringComparison.OrdinalIgnoreCase))
            {
                var values = OptionStringValues(field);
                // Enum codes are merged only when the enum is known and has at least one value.
                if (IntValue(field, "EnumTypeId", "EnumTypeID") is { } enumId && enums.TryGetValue(enumId, out var enumValues) && enumValues.Count > 0)
                {
                    values = Merge(values, enumValues);
                }
                // An option field with no codes at all reports null, not an empty list.
                options = values.Count > 0 ? values : null;
            }

            var caption = Danish(Value(field, "CaptionML", "MergedCaptionMultiLanguage", "Caption"));
            if (options is not null || caption is not null)
            {
                // A caption equal to the field name carries no extra meaning and is dropped; the
                // options are still kept.
                yield return (name, new BcFieldInfo(caption == name ? null : caption, options));
            }
        }
    }

    /// <summary>
    /// Codes in an `Option` field's `OptionString` attribute, with the codes
    /// BC assigned from `OptionOrdinalValues`.
    /// </summary>
    private static IReadOnlyList<OptionValue> OptionStringValues(XElement field)
    {
        var texts = Value(field, "OptionString")?.Split(',');
        if (texts is null) return [];

        var ordinals = OrdinalValues(field);
        var captions = Danish(Value(field, "OptionCaptionML", "MergedOptionCaptionML", "OptionCaption"))?.Split(',');

        var values = new List<OptionValue>();
        for (var index = 0; index < texts.Length; index++)
        {
            // Without explicit ordinals the position is the code: "Open,Released" gives 0 and 1.
            var ordinal = ordinals is not null && index < ordinals.Count ? ordinals[index] : index;
            // Captions are used only when their count matches the codes, otherwise no code gets a
            // caption.
            var jargon = captions is not null && captions.Length == texts.Length ? captions[index].Trim() : null;
            values.Add(new OptionValue(ordinal, texts[index].Trim(), jargon));
        }
        return values;
    }

    /// <summary>Explicit option ordinals (`18,35`), inline (`OptionOrdinalValues`) or as an `OptionValues` child.</summary>
    private static IReadOnlyList<int> OrdinalValues(XElement field)
    {
        var attribute = Attribute(field, "OptionOrdinalValues");
        if (attribute is not null)
        {
            // An unparsable ordinal becomes -1 so the remaining ordinals keep their positions.
            return attribute.Split(',').Select(it => int.TryParse(it.Trim(), out var value) ? value : -1).ToList();
        }

        var child = field.Elements().FirstOrDefault(it => it.Name.LocalName == "OptionValues");
        var values = child?.Elements().Select(it => int.TryParse(it.Value, out var value) ? value : -1).ToList();
        // An empty or absent child yields null, making callers fall back to positional codes.
        return values is { Count: > 0 } ? values : null;
    }

    /// <summary>Codes in an enum type, whether the enum is a base object or an extension.</summary>
    private static IEnumerable<OptionValue> EnumValues(XElement root)
    {
        foreach (var value in root.Descendants().Where(it => it.Name.LocalName is "Value" or "EnumValue" or "MetaEnumValue"))
        {
            var name = Value(value, "Name");
            // A value without a name or a numeric ordinal cannot be decoded and is skipped.
            if (name is null) continue;
            if (IntValue(value, "Ordinal", "ID", "Id") is not { } ordinal) continue;
            yield return new OptionValue(ordinal, name, Danish(Value(value, "CaptionML", "Caption")));
        }
    }

    /// <summary>
    /// Codes of the field merged with its enum: the field supplies the base
    /// codes, the enum the codes it adds, the field's own value winning when a
    /// code appears in both.
    /// </summary>
    private static IReadOnlyList<OptionValue> Merge(IReadOnlyList<OptionValue> fromField, IReadOnlyList<OptionValue> fromEnum)
    {
        // When the field lists the same ordinal twice, its first entry is kept.
        var byOrdinal = fromField.GroupBy(it => it.Ordinal).ToDictionary(it => it.Key, it => it.First());
        // TryAdd keeps the field's entry on a clash, so the enum only contributes new codes.
        foreach (var value in fromEnum) byOrdinal.TryAdd(value.Ordinal, value);
        return byOrdinal.Values.OrderBy(it => it.Ordinal).ToList();
    }

    /// <summary>
    /// Extract the Danish caption from a caption property written as
    /// `DAN=Standard;ENU=Standard`, values optionally in double quotes. Text
    /// without `=` is returned as it is.
    /// </summary>
    public static string Danish(string caption)
    {
        if (string.IsNullOrEmpty(caption)) return null;
        // Text without '=' is taken as the caption itself, not as a language list.
        if (!caption.Contains('=')) return caption;

        var index = 0;
        while (index < caption.Length)
        {
            var equals = caption.IndexOf('=', index);
            // Trailing text without '=' ends the search with no Danish caption found.
            if (equals < 0) return null;

            var language = caption[index..equals].Trim();
            var value = new System.Text.StringBuilder();
            index = equals + 1;

            if (index < caption.Length && caption[index] == '"')
            {
                index++;
                while (index < caption.Length)
                {
                    if (caption[index] != '"') { value.Append(caption[index]); index++; continue; }
                    // A doubled quote inside quotes is one literal quote: "a""b" gives a"b.
                    if (index + 1 < caption.Length && caption[index + 1] == '"') { value.Append(caption[++index]); index++; continue; }
                    break;
                }
                // Anything after the closing quote up to the next ';' is ignored.
                var semicolon = caption.IndexOf(';', index);
                index = semicolon < 0 ? caption.Length : semicolon + 1;
            }
            else
            {
                var semicolon = caption.IndexOf(';', index);
                value.Append(semicolon < 0 ? caption[index..] : caption[index..semicolon]);
                index = semicolon < 0 ? caption.Length : semicolon + 1;
            }

            if (string.Equals(language, "DAN", StringComparison.OrdinalIgnoreCase)) return value.ToString();
        }
        return null;
    }

    /// <summary>Text of an element, whether it is an attribute or a child element.</summary>
    private static string Value(XElement element, params string[] names) =>
        names
            .Select(name => Attribute(element, name)
                ?? element.Elements().FirstOrDefault(it => string.Equals(it.Name.LocalName, name, StringComparison.OrdinalIgnoreCase))?.Value)
            .FirstOrDefault(it => it is not null);

    private static string Attribute(XElement element, string name) =>
        element.Attributes().FirstOrDefault(it => string.Equals(it.Name.LocalName, name, StringComparison.OrdinalIgnoreCase))?.Value;

    private static int? IntValue(XElement element, params string[] names) =>
        int.TryParse(Value(element, names), out var value) ? value : null;

    /// <summary>
    /// Keys are upper-cased invariantly so lookups ignore case.
    /// </summary>
    private static string Key(string name) => name.ToUpperInvariant();
}
