using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using CsvHelper;
using CsvHelper.Configuration;
using Qualara.SyncTool.DataProviders;
using SyncTool.Sync.BaseClasses;
using ExhaustiveMatching;

namespace Qualara.SyncTool.Common.Session;

/// Adds a counted key column to a copy of a CSV or Excel file.
public static class RowNumberColumn
{
    /// <summary>
    /// The delimiter used when the caller passes null or an empty string.
    /// </summary>
    public const string ExcelDelimiter = ";";

    /// Import name and the key column its counted copy carries.
    public static readonly IReadOnlyDictionary<string, string> Imports = new Dictionary<string, string>(StringComparer.Ordinal)
    {
        ["Financial draft entries"]           = "Id",
    };

    /// Whether the columns contain the given column, matched the way the column auto-matcher does.
    public static bool HasColumn(IReadOnlyList<string> columns, string columnName, string actionName)
        => ColumnAutoMatcher.Match(new[] { columnName }, columns, actionName).Matches.Count > 0;

    /// Write a copy of a file with a counted first column before the original columns.
    /// Never touches the source; returns the number of rows written.
    public static int WriteNumbered(FileDataSourceOptions source, FileType fileType, string columnName, string targetPath, string delimiter, CancellationToken cancellationToken = default)
    {
        using IFileDataSource reader = Open(source, fileType);
        // The header line is taken from the source's columns, and the new column is placed in
        // front of them.
        IReadOnlyList<string> columns = reader.GetColumns();
        CsvConfiguration csvConfig = new CsvConfiguration(System.Globalization.CultureInfo.InvariantCulture)
        {
            Delimiter = string.IsNullOrEmpty(delimiter) ? ExcelDelimiter : delimiter,
        };

        // UTF-8 with BOM.
        using StreamWriter output = new StreamWriter(targetPath, false, new System.Text.UTF8Encoding(true));
        using CsvWriter csv = new CsvWriter(output, csvConfig, leaveOpen: false);
        csv.WriteField(columnName);
        foreach (string column in columns)
        {
            csv.WriteField(column);
        }
        csv.NextRecord();

        int count = 0;
        // Numbers run from 1 upward, counting data rows only, so three rows get 1, 2 and 3 and the
        // method returns 3.
        foreach (System.Data.IDataRecord row in reader.StreamRows(cancellationToken))
        {
            count++;
            csv.WriteField(count.ToString(System.Globalization.CultureInfo.InvariantCulture));
            for (int index = 0; index < row.FieldCount; index++)
            {
                // DBNull is written as an empty field, and other values use the invariant culture
                // so that decimals always come out as "1.5".
                csv.WriteField(row.IsDBNull(index) ? string.Empty : System.Convert.ToString(row.GetValue(index), System.Globalization.CultureInfo.InvariantCulture));
            }
            csv.NextRecord();
        }
        return count;
    }

    /// Column headers of a CSV or Excel file.
    public static IReadOnlyList<string> ReadColumns(FileDataSourceOptions source, FileType fileType)
    {
        using IFileDataSource reader = Open(source, fileType);
        return reader.GetColumns().ToList();
    }

    /// <summary>
    /// Only CSV and Excel can be opened; any other known type throws NotSupportedException, and
    /// ExhaustiveMatch covers values outside the enum.
    /// </summary>
    private static IFileDataSource Open(FileDataSourceOptions source, FileType fileType) =>
        fileType switch
        {
            FileType.CSV => new CsvFileDataSource(source),
            FileType.Excel => new ExcelFileDataSource(source),
            FileType.None => throw RowNumbersNotSupported(fileType),
            FileType.SQL => throw RowNumbersNotSupported(fileType),
            FileType.Xml => throw RowNumbersNotSupported(fileType),
            FileType.FixedWidth => throw RowNumbersNotSupported(fileType),
            _ => throw ExhaustiveMatch.Failed(fileType),
        };

    private static NotSupportedException RowNumbersNotSupported(FileType fileType) => new($"Row numbers are added to CSV and Excel files only, not '{fileType}'.");
}
