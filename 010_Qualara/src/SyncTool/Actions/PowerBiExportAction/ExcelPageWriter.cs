/*
 * Builds an XLSX workbook with ClosedXML and saves it to the path. Each page becomes one sheet
 * with a uniquely cleaned name, a bold title, the caption line, its key figures as label and value
 * rows, then each table with an optional title, a gray header row and its rows. Blank rows
 * separate the sections. With no pages, one sheet holding only the caption is written, so the file
 * is never without a sheet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ClosedXML.Excel;

namespace Qualara.SyncTool.Actions.PowerBiExportAction;

/// <summary>One table of a page: its title, column headers and rows.</summary>
public sealed record ExcelTable(string Title, IReadOnlyList<string> Headers, IReadOnlyList<object?[]> Rows);

/// <summary>One report page as a sheet: its key figures (header and value) and its tables.</summary>
public sealed record ExcelPage(string Name, IReadOnlyList<(string Header, object? Value)> KeyFigures, IReadOnlyList<ExcelTable> Tables);

/// <summary>Writes the pages as one workbook: a sheet per page, a caption line, the key figures, then each table.</summary>
public static class ExcelPageWriter
{
    public static void Write(string path, string caption, IReadOnlyList<ExcelPage> pages)
    {
        using var workbook = new XLWorkbook();
        var usedNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        foreach (var page in pages)
        {
            var sheet = workbook.Worksheets.Add(SheetName(page.Name, usedNames));
            // The row cursor: title on row 1 and caption on row 2, with row 3 left blank before
            // the key figures.
            var row = 1;
            sheet.Cell(row, 1).Value = page.Name;
            sheet.Cell(row, 1).Style.Font.Bold = true;
            sheet.Cell(row, 1).Style.Font.FontSize = 14;
            row++;
            sheet.Cell(row++, 1).Value = caption;
            row++;

            foreach (var (header, value) in page.KeyFigures)
            {
                sheet.Cell(row, 1).Value = header;
                sheet.Cell(row, 1).Style.Font.Bold = true;
                sheet.Cell(row, 2).Value = ToCellValue(value);
                row++;
            }
            // The blank separator row is added only when key figures were written.
            if (page.KeyFigures.Count > 0) row++;

            foreach (var table in page.Tables)
            {
                if (!string.IsNullOrWhiteSpace(table.Title))
                {
                    sheet.Cell(row, 1).Value = table.Title;
                    sheet.Cell(row, 1).Style.Font.Bold = true;
                    row++;
                }
                for (var c = 0; c < table.Headers.Count; c++)
                {
                    sheet.Cell(row, c + 1).Value = table.Headers[c];
                    sheet.Cell(row, c + 1).Style.Font.Bold = true;
                    sheet.Cell(row, c + 1).Style.Fill.BackgroundColor = XLColor.LightGray;
                }
                row++;
                foreach (var values in table.Rows)
                {
                    // Each value goes into its own column, whether a row has fewer or more values
                    // than there are headers.
                    for (var c = 0; c < values.Length; c++)
                        sheet.Cell(row, c + 1).Value = ToCellValue(values[c]);
                    row++;
                }
                row++;
            }
            // Widens columns to fit rows 1 to the last used row, keeping each width between 8 and
            // 60.
            sheet.Columns().AdjustToContents(1, row, 8, 60);
        }
        if (pages.Count == 0) workbook.Worksheets.Add("Rapport").Cell(1, 1).Value = caption;
        workbook.SaveAs(path);
    }

    /// <summary>
    /// Numbers, booleans and dates become typed cells. A DateTimeOffset keeps only its local date
    /// and time, without the offset. Anything else becomes invariant-culture text.
    /// </summary>
    private static XLCellValue ToCellValue(object? value) => value switch
    {
        null => Blank.Value,
        decimal d => d,
        double d => d,
        int i => i,
        long l => l,
        bool b => b,
        DateTime t => t,
        DateTimeOffset t => t.DateTime,
        _ => Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture) ?? "",
    };

    /// <summary>Excel's sheet-name rules: at most 31 characters, none of []:*?/\ and unique in the workbook.</summary>
    private static string SheetName(string name, HashSet<string> used)
    {
        // Forbidden characters become '-', so "Sales/Q1" becomes "Sales-Q1". A blank name becomes
        // "Side", and leading and trailing apostrophes are trimmed.
        var clean = new string((string.IsNullOrWhiteSpace(name) ? "Side" : name).Select(ch => "[]:*?/\\".Contains(ch) ? '-' : ch).ToArray()).Trim('\'');
        if (clean.Length > 31) clean = clean[..31];
        var candidate = clean;
        // Add fails on a name already used, ignoring case. A second "Stock" becomes "Stock (2)",
        // and a 31-character name is cut to 27 characters before " (2)".
        for (var n = 2; !used.Add(candidate); n++)
        {
            var suffix = $" ({n})";
            candidate = (clean.Length + suffix.Length > 31 ? clean[..(31 - suffix.Length)] : clean) + suffix;
        }
        return candidate;
    }
}
