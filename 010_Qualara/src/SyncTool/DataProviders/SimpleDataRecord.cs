using System.Data;
using System.Globalization;

namespace Qualara.SyncTool.DataProviders;

/// <summary>
/// Base for the flat-file <see cref="IDataRecord"/>s (CSV, Excel, XML).
///
/// Those formats have no schema, and every accessor goes through one virtual method. The base class supplies
/// every part of the IDataRecord contract that is <i>not</i> format-specific, so a data source only decides
/// <i>where the value comes from</i>: <see cref="GetRawValue"/> returns a column's value (null when the row has
/// no such column), and everything below converts it. Keeping the conversions here means every flat format
/// behaves identically.
/// </summary>
public abstract class SimpleDataRecord : IDataRecord
{
    private readonly IReadOnlyList<string> _columnNames;

    // Case-insensitive: expressions read columns by name and don't know the exact case the file used.
    private readonly Dictionary<string, int> _ordinalByName;

    protected SimpleDataRecord(IReadOnlyList<string> columnNames)
    {
        _columnNames = columnNames ?? throw new ArgumentNullException(nameof(columnNames));
        _ordinalByName = new Dictionary<string, int>(_columnNames.Count, StringComparer.OrdinalIgnoreCase);
        for (var i = 0; i < _columnNames.Count; i++)
        {
            // First name wins if a header is repeated.
            if (!_ordinalByName.ContainsKey(_columnNames[i]))
                _ordinalByName[_columnNames[i]] = i;
        }
    }

    /// <summary>
    /// The column's value, or null when the current row doesn't have that column.
    ///
    /// Returning null means "this row has no such column" — different from a column that is present but empty.
    /// <see cref="GetValue"/> hands it on as the DBNull that IDataRecord.IsDBNull also reports.
    /// </summary>
    protected abstract object? GetRawValue(int i);

    public int FieldCount => _columnNames.Count;

    public string GetName(int i) => _columnNames[i];

    public int GetOrdinal(string name)
    {
        if (_ordinalByName.TryGetValue(name, out var ordinal))
            return ordinal;

        throw new IndexOutOfRangeException($"Column '{name}' not found.");
    }

    // A flat-file record has no schema: every column is reported as text.
    public Type GetFieldType(int i) => typeof(string);

    public string GetDataTypeName(int i) => "String";

    public bool IsDBNull(int i) => GetRawValue(i) is null;

    public object GetValue(int i) => GetRawValue(i) ?? DBNull.Value;

    public int GetValues(object[] values)
    {
        ArgumentNullException.ThrowIfNull(values);
        var count = Math.Min(values.Length, this.FieldCount);
        for (var i = 0; i < count; i++)
            values[i] = this.GetValue(i);
        return count;
    }

    public object this[int i] => GetValue(i);

    public object this[string name] => GetValue(GetOrdinal(name));

    // The typed accessors go through the live row.
    public string GetString(int i) =>
        GetRawValue(i)?.ToString() ?? throw NullColumn(i);

    public bool GetBoolean(int i) => Convert.ToBoolean(GetRawValue(i), CultureInfo.InvariantCulture);

    public byte GetByte(int i) => Convert.ToByte(GetRawValue(i), CultureInfo.InvariantCulture);

    public char GetChar(int i) => Convert.ToChar(GetRawValue(i), CultureInfo.InvariantCulture);

    public short GetInt16(int i) => Convert.ToInt16(GetRawValue(i), CultureInfo.InvariantCulture);

    public int GetInt32(int i) => Convert.ToInt32(GetRawValue(i), CultureInfo.InvariantCulture);

    public long GetInt64(int i) => Convert.ToInt64(GetRawValue(i), CultureInfo.InvariantCulture);

    public float GetFloat(int i) => Convert.ToSingle(GetRawValue(i), CultureInfo.InvariantCulture);

    public double GetDouble(int i) => Convert.ToDouble(GetRawValue(i), CultureInfo.InvariantCulture);

    public decimal GetDecimal(int i) => Convert.ToDecimal(GetRawValue(i), CultureInfo.InvariantCulture);

    public DateTime GetDateTime(int i) => Convert.ToDateTime(GetRawValue(i), CultureInfo.InvariantCulture);

    public Guid GetGuid(int i) => Guid.Parse(GetString(i));

    // Binary and nested columns don't exist in flat files; declare that instead of returning garbage.
    public long GetBytes(int i, long fieldOffset, byte[]? buffer, int bufferoffset, int length)
        => throw new NotSupportedException("Binary access is not supported by flat-file records.");

    public long GetChars(int i, long fieldoffset, char[]? buffer, int bufferoffset, int length)
        => throw new NotSupportedException("Char-buffer access is not supported by flat-file records.");

    public IDataReader GetData(int i) => throw new NotSupportedException("Nested readers are not supported by flat-file records.");

    private static InvalidOperationException NullColumn(int i) => new($"Column {i} is null.");
}
