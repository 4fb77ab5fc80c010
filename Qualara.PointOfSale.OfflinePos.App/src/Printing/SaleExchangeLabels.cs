/*
 * Prints exchange labels for the sale's lines that lack one and records them on those lines.
 * MakeAsync picks the lines, requires a chosen label printer, asks the agent for one number per
 * line, and attaches the numbers before printing. It then renders ZPL from the exchange-label
 * settings and the printer's dots per mm. Every outcome, including errors, comes back as a text to
 * show.
 */
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.App.Sales;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.App.Printing;

/// <summary>
/// Byttemærker til et salg: ét til hver linje uden byttemærke, eller kun til én valgt linje.
/// Numrene hentes fra Sapera hver gang.
/// </summary>
public sealed class SaleExchangeLabels(
    SaleSession sale, LabelPrinter labels, SaperaAgent agent, SnapshotCatalog catalog,
    TimeProvider time, Texts t)
{
    /// <summary>Udskriver byttemærkerne og knytter dem til de berørte linjer. Returnerer den tekst,
    /// der skal vises til brugeren.</summary>
    public async Task<string?> MakeAsync(BasketLine? only)
    {
        // A null argument selects every line without a label; otherwise only that line is
        // considered.
        IReadOnlyList<BasketLine> lines = sale.LinesWithoutExchangeLabel(only);
        if (lines.Count == 0)
            return only is null ? t["Alle linjer har allerede byttemærker"] : t["Linjen har allerede et byttemærke"];
        // Checked before numbers are requested, so none are drawn when no printer is chosen.
        if (labels.Current is null) return t["Vælg en labelprinter til byttemærkerne (⚙ → Labelprinter)"];
        try
        {
            IReadOnlyList<ExchangeLabelNumber> numbers = await agent.GenerateExchangeLabelsAsync(lines.Count, false);
            // Zip pairs by position and stops at the shorter list, so if fewer numbers come back
            // than lines, the extra lines get no label.
            List<(BasketLine, ExchangeLabelNumber)> drawn = [.. lines.Zip(numbers)];
            // Attached before printing, so the lines keep their labels even when the print below
            // returns an error text.
            sale.AttachExchangeLabels(drawn
                .Select(it => (it.Item1, new LineExchangeLabel(it.Item2.Id, it.Item2.Identifier))).ToList());
            IReadOnlyDictionary<string, SettingEntry> settings = catalog.LoadSettings("PosExchangeLabel");
            // One timestamp serves every label and is the base for the valid-to date.
            DateTimeOffset now = time.GetLocalNow();
            IEnumerable<ExchangeLabelData> data = drawn.Select(it => new ExchangeLabelData(
                it.Item2.Identifier, it.Item2.NumericIdentifier,
                it.Item1.Product.Identifier, it.Item1.DisplayName, null, it.Item1.Quantity, it.Item1.Amount,
                now, ExchangeLabelExtensions.ExchangeLabelValidTo(settings, now)));
            // A null result from PrintZplAsync means the print succeeded and is replaced by a
            // count message, e.g. "3 byttemærker er udskrevet" for three numbers.
            return await labels.PrintZplAsync(
                ExchangeLabelExtensions.ToExchangeZpl(ExchangeLabelExtensions.ExchangeLabelFormat(settings), data, labels.DotsPerMm))
                   ?? (numbers.Count == 1 ? t["Byttemærket er udskrevet"] : t.Format("{0} byttemærker er udskrevet", numbers.Count));
        }
        catch (OfflineException) { return t["Byttemærker kræver forbindelse til Sapera"]; }
        // Sapera-kald og printerfejl (InvalidOperationException) — første linje vises.
        catch (Exception error) when (error is MisaviaCallException or InvalidOperationException)
        {
            // Only the first line of the message is shown, trimmed.
            return error.Message.Split('\n')[0].Trim();
        }
    }
}
