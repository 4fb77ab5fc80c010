/*
 * Finds the date, text and amount columns of a parsed bank file. Each column is first looked up by
 * header name, trying an optional caller-given name before the built-in lists. If no header
 * matches, it is found by testing the first ten data rows. The date column is settled first; the
 * amount search skips it, and text takes the first column that is neither. If any of the three is
 * still unresolved, an exception is thrown.
 */
namespace Qualara.PointOfSale.OfflinePos.App.Bookkeeping;

using System;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using static Qualara.PointOfSale.OfflinePos.Store.Localization.Texts;

public static class BankFileColumns
{
    private static readonly string[] DateNames =
    [
        "dato", "date", "bogføringsdato", "bogført", "rentedato", "valør",
    ];

    private static readonly string[] TextNames =
    [
        "tekst", "text", "beskrivelse", "description", "posteringstekst",
    ];

    private static readonly string[] AmountNames =
    [
        "beløb", "amount", "belob", "beloeb",
    ];

    public static (int Date, int Text, int Amount) Find(
        IReadOnlyList<string> headers,
        IReadOnlyList<IReadOnlyList<string>> rows,
        string? dateColumn = null,
        string? textColumn = null,
        string? amountColumn = null)
    {
        // Counts up to the widest row as well as the headers, so columns without a header can
        // still be tested; 3 headers with rows of 4 cells gives 4.
        var count = Math.Max(headers.Count, rows.Count == 0 ? 0 : rows.Max(it => it.Count));
        var danish = CultureInfo.GetCultureInfo("da-DK");
        int? Named(string[] names, string? own)
        {
            // Names are tried in list order and the first name that matches any header wins, so
            // the caller's own name takes precedence; both sides are trimmed and lowercased before
            // comparing.
            foreach (var name in string.IsNullOrWhiteSpace(own) ? names : [own.Trim().ToLowerInvariant(), .. names])
            {
                var column = headers.ToList().FindIndex(it => it.Trim().ToLowerInvariant() == name);
                if (column >= 0) return column;
            }
            return null;
        }
        bool Looks(int column, Func<string, bool> test) =>
            rows.Take(10).All(row => column < row.Count && test(row[column].Trim()));
        var date = Named(DateNames, dateColumn) ?? Enumerable.Range(0, count).FirstOrDefault(column => Looks(column, it => DateTime.TryParse(it, danish, DateTimeStyles.None, out _)), -1);
        // Amounts are parsed with da-DK rules, so "1.234,50" reads as 1234.50.
        var amount = Named(AmountNames, amountColumn) ?? Enumerable.Range(0, count).Where(it => it != date).FirstOrDefault(column => Looks(column, it => decimal.TryParse(it, NumberStyles.Number, danish, out _)), -1);
        var text = Named(TextNames, textColumn) ?? Enumerable.Range(0, count).FirstOrDefault(column => column != date && column != amount, -1);
        if (date < 0 || amount < 0 || text < 0)
        {
            throw new InvalidOperationException(L("Bankfilen skal have en dato, en tekst og et beløb"));
        }
        return (date, text, amount);
    }
}
