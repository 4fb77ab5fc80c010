using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using Avalonia.Media;

namespace Qualara.SyncTool.UI.Avalonia;

/// <summary>
/// DataGrid projection of a DataRow. Column values are copied out of the
/// DataRow into a dictionary and exposed through an indexer keyed by the
/// column name.
/// </summary>
public sealed class ResultRow : INotifyPropertyChanged
{
    /// <summary>
    /// Key under which the per-row status brush is stored alongside the real columns.
    /// </summary>
    public const string RowBrushKey = "__RowBrush";
    public DataRow Row { get; }
    private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

    public ResultRow(DataRow row)
    {
        Row = row;
        RefreshFromDataRow();
    }

    public object this[string columnName]
        => _values.TryGetValue(columnName, out var v) ? v : null;

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Re-pull every column's value out of the underlying DataRow and raise
    /// PropertyChanged for "Item" when any value or the row brush changed.
    /// </summary>
    public void RefreshFromDataRow()
    {
        var table = Row.Table;
        bool changed = false;
        foreach (DataColumn col in table.Columns)
        {
            object v = Row[col];
            object newVal = v == System.DBNull.Value ? null : v;
            // Writes only when the column is new or its value differs, so refreshing an unchanged
            // row raises no notification. DBNull is stored as null, which the indexer also returns
            // for unknown columns.
            if (!_values.TryGetValue(col.ColumnName, out var old) || !Equals(old, newVal))
            {
                _values[col.ColumnName] = newVal;
                changed = true;
            }
        }

        // Also refresh the per-row status brush so cells can bind to
        // Item["__RowBrush"].
        var brush = ComputeRowBrush(table);
        if (!_values.TryGetValue(RowBrushKey, out var oldBrush) || !Equals(oldBrush, brush))
        {
            _values[RowBrushKey] = brush;
            changed = true;
        }

        if (changed)
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Item"));
    }

    private IBrush ComputeRowBrush(DataTable table)
    {
        // Failed rows (non-empty Error) get the failed brush
        if (table.Columns.Contains("Error"))
        {
            // A non-string Error value casts to null and does not mark the row failed; Error takes
            // precedence over Status.
            string error = Row["Error"] as string;
            if (error != null && error.Length > 0)
                return StatusBrushes.Failed;
        }

        if (table.Columns.Contains("Status"))
        {
            // A missing or non-string Status is passed on as null.
            return StatusBrushes.For(Row["Status"] as string);
        }

        // Tables with neither column get a transparent brush rather than null, so cells binding
        // the brush still get a value.
        return Brushes.Transparent;
    }
}
