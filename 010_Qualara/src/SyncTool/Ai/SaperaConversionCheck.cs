/*
 * Runs Sapera's conversion-check report for one check kind and turns its CSV output into
 * ConversionCheckRow records. Read looks up the report id and builds the parameter list: the check
 * name plus the optional draft id, account id lists and without-contra flag. It then downloads the
 * CSV with a 900-second timeout and hands the bytes to Parse. Parse decodes the bytes by their
 * byte-order mark, splits them with a quote-aware CSV reader, finds the header row by its KeyValue
 * and CheckName columns, and maps each later non-blank record to a row by column name, reading
 * figures in Danish or invariant notation.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using Qualara.Reports.Web.ServiceClients;
using Qualara.SyncTool.Common;

namespace Qualara.SyncTool.Ai;

/// <summary>
/// One row of a conversion check. The report has a single column set no matter the check.
/// </summary>
public sealed record ConversionCheckRow(string Key, string? Detail, string? Detail2, int Count, decimal Amount, decimal Amount2);

/// <summary>
/// Saperas conversion checks, run through its own report 'Konverteringskontrol' as CSV. One report, one check per run, kind picked by the
/// 'check' parameter.
/// </summary>
public static class SaperaConversionCheck
{
    /// <summary>System name of the report "Konverteringskontrol".</summary>
    public const string ReportSystemName = "PointOfSale.ConversionCheckReport";

    // Check parameter values.
    public const string Customers = "Customers";
    public const string Suppliers = "Suppliers";
    public const string Products = "Products";
    public const string BarCodes = "BarCodes";
    public const string ProductSuppliers = "ProductSuppliers";
    public const string FinancialDraft = "FinancialDraft";
    public const string StockDraft = "StockDraft";
    public const string GiftCards = "GiftCards";
    public const string RefundCoupons = "RefundCoupons";

    private const int TimeoutSeconds = 900;

    /// <param name="check">One of the check values above.</param>
    public static IReadOnlyList<ConversionCheckRow>? Read(ModelController controller, string check, CancellationToken cancellationToken,
        int? draftId = null, IEnumerable<int>? accountIds = null, IEnumerable<int>? contraAccountIds = null, bool withoutContra = false)
    {
        // Returns null, not an empty list, when the report cannot be found, so a missing report
        // stays distinct from a check with no findings.
        if (SaperaReports.FindId(controller, ReportSystemName) is not int reportId)
        {
            return null;
        }
        // Optional parameters are added only when given. An empty id list and a null list both
        // leave the parameter out, and withoutContra is sent as 1 only when true.
        var parameters = new List<ReportParameterValue> { SaperaReports.Text("check", check) };
        if (draftId is int draft)
        {
            parameters.Add(SaperaReports.Int("draftid", draft));
        }
        var accounts = Ids(accountIds);
        if (accounts != null)
        {
            parameters.Add(SaperaReports.Text("accountids", accounts));
        }
        var contras = Ids(contraAccountIds);
        if (contras != null)
        {
            parameters.Add(SaperaReports.Text("contraaccountids", contras));
        }
        if (withoutContra)
        {
            parameters.Add(SaperaReports.Int("withoutcontra", 1));
        }
        return Parse(SaperaReports.Download(controller, reportId, parameters, ReportFormat.Csv, TimeoutSeconds, cancellationToken));
    }

    /// <summary>Comma separated invariant list of the ids; <c>null</c> when there are none.</summary>
    private static string? Ids(IEnumerable<int>? ids)
    {
        var all = ids?.ToList();
        // Example: [3, 17] gives "3,17". A null or empty sequence gives null, which Read treats as
        // the parameter not being set.
        return all is { Count: > 0 } ? string.Join(",", all.Select(it => it.ToString(CultureInfo.InvariantCulture))) : null;
    }

    public static IReadOnlyList<ConversionCheckRow> Parse(byte[] csv)
    {
        var records = CsvRecords(DecodeText(csv)).ToList();
        // The header is searched for rather than taken from the first record, so any lines the
        // report writes before it are skipped. The method throws if no record holds both KeyValue
        // and CheckName.
        var headerIndex = records.FindIndex(it => it.Contains("KeyValue") && it.Contains("CheckName"));
        if (headerIndex < 0)
        {
            throw new InvalidOperationException("The report 'Konverteringskontrol' did not come back with its columns (CheckName, KeyValue, ...).");
        }
        var header = records[headerIndex];
        // A missing column gives -1, which Cell treats as an absent cell. A report without a
        // Detail2 column therefore still parses, with Detail2 null.
        int Column(string name) => header.IndexOf(name);
        int key = Column("KeyValue"), detail = Column("Detail"), detail2 = Column("Detail2"),
            count = Column("EntryCount"), amount = Column("Amount"), amount2 = Column("Amount2");
        // Blank lines come back from CsvRecords as a single empty cell and are dropped here.
        // Records with several cells, or with one non-empty cell, are kept. Missing figures become
        // 0, and Count is read as a decimal and truncated by the int cast.
        return records.Skip(headerIndex + 1).Where(it => it.Count > 1 || it is [{ Length: > 0 }]).Select(it => new ConversionCheckRow(
            Key: Cell(it, key)?.Trim() ?? "",
            Detail: Cell(it, detail)?.Trim(),
            Detail2: Cell(it, detail2)?.Trim(),
            Count: (int)(Number(Cell(it, count)) ?? 0m),
            Amount: Number(Cell(it, amount)) ?? 0m,
            Amount2: Number(Cell(it, amount2)) ?? 0m)).ToList();
    }

    /// <summary>A figure with a "," is read as danish ("." thousands, "," decimals); anything else as invariant.</summary>
    internal static decimal? Number(string? text)
    {
        if (string.IsNullOrWhiteSpace(text))
        {
            return null;
        }
        var value = text.Trim();
        // Example: "1.234,50" loses its dots and swaps the comma, giving "1234.50", which is
        // 1234.50. "1234.50" has no comma and is parsed as it stands.
        if (value.Contains(','))
        {
            value = value.Replace(".", "").Replace(',', '.');
        }
        // Text that does not parse gives null rather than throwing, and Parse turns that null into
        // 0.
        return decimal.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var parsed) ? parsed : null;
    }

    /// <summary>
    /// An empty cell, an index of -1 or an index past the end of a short record all give null.
    /// </summary>
    private static string? Cell(List<string> record, int index) => index >= 0 && index < record.Count && record[index].Length > 0 ? record[index] : null;

    /// <summary>
    /// The bom decides between utf-16 and utf-8. No bom is treated as utf-8.
    /// </summary>
    private static string DecodeText(byte[] bytes)
    {
        // FF FE marks little-endian UTF-16, which Encoding.Unicode decodes. The two mark bytes are
        // skipped here, and the three-byte UTF-8 mark is skipped below.
        if (bytes is [0xff, 0xfe, ..])
        {
            return Encoding.Unicode.GetString(bytes, 2, bytes.Length - 2);
        }
        if (bytes is [0xef, 0xbb, 0xbf, ..])
        {
            return Encoding.UTF8.GetString(bytes, 3, bytes.Length - 3);
        }
        return Encoding.UTF8.GetString(bytes);
    }

    /// <summary>
    /// A small rfc 4180 reader; quoted cells with line breaks survive the parse.
    /// </summary>
    private static IEnumerable<List<string>> CsvRecords(string text)
    {
        var record = new List<string>();
        var field = new StringBuilder();
        var quoted = false;
        for (var i = 0; i < text.Length; i++)
        {
            var ch = text[i];
            // Inside quotes, a doubled quote becomes one literal quote, and commas and line breaks
            // are kept as text. This is how cells with line breaks survive.
            if (quoted)
            {
                if (ch == '"' && i + 1 < text.Length && text[i + 1] == '"') { field.Append('"'); i++; }
                else if (ch == '"') quoted = false;
                else field.Append(ch);
            }
            else if (ch == '"') quoted = true;
            else if (ch == ',') { record.Add(field.ToString()); field.Clear(); }
            else if (ch is '\n' or '\r')
            {
                // CRLF counts as one line end, and a lone CR or LF also ends the record. An empty
                // line therefore yields a record with one empty cell.
                if (ch == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
                record.Add(field.ToString()); field.Clear();
                yield return record;
                record = new List<string>();
            }
            else field.Append(ch);
        }
        // Flushes a final record that has no trailing line break. Text that ends in a line break
        // yields nothing more here.
        if (field.Length > 0 || record.Count > 0)
        {
            record.Add(field.ToString());
            yield return record;
        }
    }
}
