/*
 * Reads SqlDataReader columns by index. DB null becomes null for text and dates and 0 for numbers,
 * and text that cannot be parsed also gives 0 or null.
 */
using Microsoft.Data.SqlClient;

namespace SyncTool.Sync.Extensions;

public static class SqlDataReaderExtensions
{
    // Extension method to handle nullability
    public static string? GetStringOrDefault(this SqlDataReader reader, int colIndex)
    {
        if (reader.IsDBNull(colIndex))
        {
            return null;
        }
        return reader[colIndex].ToString();
    }

    public static decimal GetDecimalOrDefault(this SqlDataReader reader, int colIndex)
    {
        // Parses the column's text, so DB null, empty text and text such as "12abc" all give 0,
        // the same as a stored zero.
        if (!decimal.TryParse(reader.GetStringOrDefault(colIndex), out decimal value))
        {
            return 0;
        }
        else
        {
            return value;
        }
    }

    public static DateTime? GetDateTimeOrNull(this SqlDataReader reader, int colIndex)
    {
        // A column that is already a DateTime is returned as is; other types fall back to parsing
        // their string form.
        if (reader[colIndex] is DateTime typedValue)
        {
            return typedValue;
        }
        if (DateTime.TryParse(reader.GetStringOrDefault(colIndex), out DateTime value))
        {
            return value;
        }
        else
        {
            return null;
        }
    }

    public static int GetIntOrDefault(this SqlDataReader reader, int colIndex)
    {
        if (!int.TryParse(reader.GetStringOrDefault(colIndex), out int value))
        {
            return 0;
        }
        else
        {
            return value;
        }
    }
}
