/*
 * Parses comma-separated, quote-wrapped Windows-1252 lines into settlements, turns one settlement
 * into booking lines, and writes those lines as a semicolon-separated file. Parse collects records
 * of type 100 (sales and fees), 200 (totals) and 300 (payout) into one Builder per settlement
 * number. Each Builder's Build then checks that sales, fees and payout agree before returning a
 * NexiSettlement. ToDraftLines and WriteDraftCsv depend on parsing only through the NexiSettlement
 * and lines passed to them. The static constructor registers the code-page provider before Read
 * first asks for encoding 1252.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace Qualara.SyncTool.Actions.NetsSettlementAction;

/// <summary>
/// Reads Nexi settlement files: sale and fee records (100), the totals of a
/// settlement (200) and its payout (300).
/// </summary>
public static class NexiSettlementFile
{
    // The columns that matter.
    private const int TypeColumn = 0, DateColumn = 1, ReferenceColumn = 2, TextColumn = 3,
                      AmountColumn = 7, SignColumn = 8, TotalAmountColumn = 13,
                      TotalSignColumn = 14, SettlementColumn = 18, KindColumn = 20;

    /// <summary>
    /// A static constructor runs before Read's first call. Without this registration, .NET has no
    /// code page 1252, and Encoding.GetEncoding(1252) throws.
    /// </summary>
    static NexiSettlementFile()
    {
        //- Windows-1252, not UTF-8: ø is 0xF8 and not valid UTF-8.
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
    }

    /// <summary>
    /// The settlements in the file.
    /// </summary>
    public static IReadOnlyList<NexiSettlement> Read(string path) =>
        Parse(File.ReadLines(path, Encoding.GetEncoding(1252)));

    /// <summary>
    /// Records of one settlement may come in any order and may be interleaved with other
    /// settlements. Each one only updates that settlement's builder, and the checks run once every
    /// line has been read.
    /// </summary>
    public static IReadOnlyList<NexiSettlement> Parse(IEnumerable<string> lines)
    {
        var settlements = new Dictionary<string, Builder>();
        // The counter also counts blank lines, so the numbers in error messages are 1-based file
        // line numbers.
        int lineNo = 0;
        foreach (var raw in lines)
        {
            lineNo++;
            if (string.IsNullOrWhiteSpace(raw)) continue;
            var columns = SplitQuoted(raw);
            // Every non-blank line is checked, including ones whose type is then ignored, and each
            // needs at least 21 fields. A header line with fewer fields throws here.
            if (columns.Count <= KindColumn)
                throw new InvalidDataException(
                    $"Line {lineNo}: {columns.Count} columns; a Nexi settlement file has at least {KindColumn + 1}. Is it the Nexigroup file?");

            string type = columns[TypeColumn];
            // The type is compared untrimmed and exactly, and lines of any other type are skipped.
            if (type is "100" or "200" or "300")
            {
                string number = columns[SettlementColumn].Trim();
                if (!settlements.TryGetValue(number, out var builder))
                {
                    builder = new Builder(number);
                    settlements.Add(number, builder);
                }

                switch (type)
                {
                    case "100":
                        switch (columns[KindColumn])
                        {
                            case "1":  //- a sale
                                builder.Transactions.Add(new NexiTransaction(
                                    Date(columns[DateColumn], lineNo),
                                    columns[ReferenceColumn].Trim(),
                                    Signed(columns[AmountColumn], columns[SignColumn], lineNo)));
                                break;
                            case "2":  //- a fee
                                // Fees are accumulated with the sign flipped. For example, a fee
                                // of "12,50" with sign K is -12.50 from Signed, so Fees grows by
                                // 12.50.
                                builder.Fees -= Signed(columns[AmountColumn], columns[SignColumn], lineNo);
                                break;
                            default:
                                throw new InvalidDataException(
                                    $"Line {lineNo}: money record of kind '{columns[KindColumn]}'; only 1 (sale) and 2 (fee) are known.");
                        }
                        break;
                    case "200":
                        // Totals are found by the start of the text column, and other 200 lines
                        // only create the builder. The fee total is negated the same way as Fees,
                        // so the two compare in the same sign. A repeated total line overwrites
                        // the earlier one.
                        if (columns[TextColumn].StartsWith("Total for oms", StringComparison.OrdinalIgnoreCase))
                            builder.TotalSales = Signed(columns[TotalAmountColumn], columns[TotalSignColumn], lineNo);
                        else if (columns[TextColumn].StartsWith("Total for gebyr", StringComparison.OrdinalIgnoreCase))
                            builder.TotalFees = -Signed(columns[TotalAmountColumn], columns[TotalSignColumn], lineNo);
                        break;
                    case "300":
                        // A later payout record for the same settlement overwrites the earlier
                        // one.
                        builder.PayoutDate = Date(columns[DateColumn], lineNo);
                        builder.Payout = Signed(columns[TotalAmountColumn], columns[TotalSignColumn], lineNo);
                        break;
                }
            }
        }
        // One settlement that fails its checks throws and stops the whole file. Input with no
        // records gives an empty list.
        return settlements.Values.Select(b => b.Build()).ToList();
    }

    /// <summary>
    /// The lines a payout is booked with: the payout against the bank account,
    /// the fees against the fee account, and the sales against the clearing
    /// account — one line per settlement, or one per transaction when asked.
    /// </summary>
    public static IReadOnlyList<NetsDraftLine> ToDraftLines(NexiSettlement settlement, NetsAccounts accounts,
        bool clearingPerTransaction)
    {
        string voucher = "NETS-" + settlement.SettlementNumber;
        var date = settlement.PayoutDate;
        // The lines balance because Build enforced payout = sales - fees. For example, sales 1000
        // and fees 25 give a payout of 975, and then 975 + 25 - 1000 = 0.
        var lines = new List<NetsDraftLine>
        {
            new(date, voucher, $"Nets udbetaling {settlement.SettlementNumber} ({settlement.Transactions.Count} transaktioner)",
                settlement.Payout, accounts.Bank)
        };

        // The fee line is left out when fees are zero, and the lines still balance.
        if (settlement.Fees != 0)
            lines.Add(new(date, voucher, "Nets kortgebyrer " + settlement.SettlementNumber, settlement.Fees, accounts.Fees));

        // The per-transaction amounts add up to -Sales, because Sales is the sum of the
        // transaction amounts.
        if (clearingPerTransaction)
            lines.AddRange(settlement.Transactions.Select(it =>
                new NetsDraftLine(date, voucher, $"Nets {it.Reference} {it.Date:dd-MM-yyyy}", -it.Amount, accounts.Clearing)));
        else
            lines.Add(new(date, voucher, "Nets kortsalg " + settlement.SettlementNumber, -settlement.Sales, accounts.Clearing));

        return lines;
    }

    /// <summary>
    /// Writes the lines as a semicolon-separated file, UTF-8 with a byte order
    /// mark.
    /// </summary>
    public static void WriteDraftCsv(string path, IEnumerable<NetsDraftLine> lines)
    {
        var csv = new StringBuilder();
        csv.AppendLine("Id;FinancialDate;AltAppendixNo;Description;Amount;AccountNumber");
        // Ids start at 1 and follow the order of the input lines.
        int id = 0;
        foreach (var line in lines)
            csv.AppendLine(string.Join(";",
                (++id).ToString(CultureInfo.InvariantCulture),
                line.Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
                line.Voucher,
                line.Description.Replace(";", ","),
                line.Amount.ToString("0.00", CultureInfo.InvariantCulture),
                line.Account.ToString(CultureInfo.InvariantCulture)));
        // WriteAllText overwrites an existing file, and UTF8Encoding(true) writes the byte order
        // mark.
        File.WriteAllText(path, csv.ToString(), new UTF8Encoding(true));
    }

    private static decimal Signed(string amount, string sign, int lineNo)
    {
        // The comma is turned into a decimal point, and only a decimal point is allowed. "12,50"
        // parses to 12.50, while a leading minus sign or a thousands separator fails and throws.
        if (!decimal.TryParse(amount.Trim().Replace(',', '.'), NumberStyles.AllowDecimalPoint,
                CultureInfo.InvariantCulture, out decimal value))
            throw new InvalidDataException($"Line {lineNo}: '{amount}' is not an amount.");
        // D keeps the value and K negates it, so "12,50" with sign K gives -12.50.
        return sign.Trim() switch
        {
            "D" => value,
            "K" => -value,
            _ => throw new InvalidDataException($"Line {lineNo}: sign '{sign}' is neither D nor K.")
        };
    }

    private static DateTime Date(string text, int lineNo)
    {
        // After trimming, the date needs a two-digit day, a two-digit month and a four-digit year,
        // separated by hyphens.
        if (!DateTime.TryParseExact(text.Trim(), "dd-MM-yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date))
            throw new InvalidDataException($"Line {lineNo}: '{text}' is not a date (dd-MM-yyyy).");
        return date;
    }

    /// Fields are quoted; a quote inside a field is doubled.
    private static List<string> SplitQuoted(string line)
    {
        var fields = new List<string>();
        var field = new StringBuilder();
        bool quoted = false;
        // Commas split fields only outside quotes, and the quotes themselves are dropped. For
        // example, "a,b","c""d",e gives the fields a,b then c"d then e. An unclosed quote runs to
        // the end of the line.
        for (int i = 0; i < line.Length; i++)
        {
            char c = line[i];
            if (quoted)
            {
                if (c != '"') field.Append(c);
                else if (i + 1 < line.Length && line[i + 1] == '"') field.Append(line[++i]);
                else quoted = false;
            }
            else if (c == '"') quoted = true;
            else if (c == ',') { fields.Add(field.ToString()); field.Clear(); }
            else field.Append(c);
        }
        // The last field is added after the loop, so n commas always give n+1 fields, and a
        // trailing comma gives an empty last field.
        fields.Add(field.ToString());
        return fields;
    }

    /// <summary>
    /// Holds one settlement while its lines are read. The totals are nullable, so a missing total
    /// record skips that check, while a missing payout record makes Build throw.
    /// </summary>
    private sealed class Builder(string number)
    {
        public List<NexiTransaction> Transactions { get; } = [];
        public decimal Fees { get; set; }
        public decimal? TotalSales { get; set; }
        public decimal? TotalFees { get; set; }
        public DateTime? PayoutDate { get; set; }
        public decimal? Payout { get; set; }

        public NexiSettlement Build()
        {
            // Sales are derived from the sale records alone. The file's total is only used as a
            // check against them.
            decimal sales = Transactions.Sum(it => it.Amount);
            if (PayoutDate is not { } date || Payout is not { } payout)
                throw new InvalidDataException($"Settlement {number} has no payout record (300).");
            if (TotalSales is { } totalSales && totalSales != sales)
                throw new InvalidDataException(
                    $"Settlement {number}: the sales add up to {sales:0.00}, the file's total is {totalSales:0.00}.");
            if (TotalFees is { } totalFees && totalFees != Fees)
                throw new InvalidDataException(
                    $"Settlement {number}: the fees add up to {Fees:0.00}, the file's total is {totalFees:0.00}.");
            //- what is paid out is the sales, less the fees.
            if (sales - Fees != payout)
                throw new InvalidDataException(
                    $"Settlement {number}: sales {sales:0.00} minus fees {Fees:0.00} is not the payout {payout:0.00}.");
            return new NexiSettlement(number, date, sales, Fees, payout, Transactions);
        }
    }
}
