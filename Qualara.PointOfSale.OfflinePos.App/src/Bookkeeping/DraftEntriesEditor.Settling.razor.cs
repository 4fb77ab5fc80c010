using System.Globalization;
using Microsoft.AspNetCore.Components;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.App.Bookkeeping;

public partial class DraftEntriesEditor: IAsyncDisposable
{
    /// <summary>Vælger hvilke åbne poster linjen regulerer — Reguler check'en valgt med netop de taget markeret og beløbet for dem udfyldt.</summary>
    private async Task StartSettleAsync()
    {
        if (!CanSettle || _current is not { ActorId: { } actorId } line) return;
        _settleFor = line;
        _openEntries = null;
        _settleChosen.Clear();
        _settleAmounts.Clear();
        _settleSplit = false;
        _settleFilterAppendix = _settleFilterText = _settleFilterInvoice = "";
        foreach (var (entryId, amount) in line.Settlements)
        {
            _settleChosen.Add(entryId);
            _settleAmounts[entryId] = Math.Abs(amount);
        }
        var netAmount = (line.Debit ?? 0m) - (line.Credit ?? 0m);
        // Spreading is used only for a line with an amount and no settlements yet; otherwise each
        // entry defaults to its whole remaining.
        _settleToSpread = netAmount != 0 && line.Settlements.Count == 0 ? Math.Abs(netAmount) : null;
        await RunAsync(() => LoadOpenEntriesAsync(actorId, line));
    }

    /// <summary>Indtastet beløb for en markeret åben post — som størrelse, begrænset til postens restbeløb.</summary>
    private void SetSettleAmount(OpenEntry entry, object? value)
    {
        // Text that does not parse as a Danish-formatted number leaves the stored amount
        // unchanged.
        if (!decimal.TryParse(value?.ToString(), NumberStyles.Number, CultureInfo.GetCultureInfo("da-DK"), out var amount)) return;
        // Negative input counts as its size, and values above the entry's remaining are cut to it.
        _settleAmounts[entry.Id] = Math.Clamp(Math.Abs(amount), 0, Math.Abs(entry.Remaining));
    }

    private void ToggleSettle(OpenEntry entry)
    {
        if (entry.IsSettledByOthers) return;
        if (_settleChosen.Contains(entry.Id))
            _settleAmounts.Remove(entry.Id);
        else
        {
            var remaining = Math.Abs(entry.Remaining);
            // With an amount to spread, a newly picked entry gets what is left after the others,
            // never below 0 or above its remaining: spread 1000, others 700, remaining 500 gives
            // 300.
            _settleAmounts[entry.Id] = _settleToSpread is { } spread
                ? Math.Max(0, Math.Min(remaining, spread - _settleChosen.Where(it => it != entry.Id).Sum(it => _settleAmounts.GetValueOrDefault(it))))
                : remaining; // intet beløb at fordele: hele restbeløbet
        }
        // Toggles membership after the amount is set or removed, so the branch above sees the
        // state from before the click.
        if (!_settleChosen.Remove(entry.Id)) _settleChosen.Add(entry.Id);
    }

    /// <summary>Sætter linjens regulering ud fra den valgte tilstand — eller kvitterer ud (ingen taget markeret).</summary>
    private Task SettleAsync()
    {
        var line = _settleFor;
        // Entries settled by others or left at zero are dropped, so nothing chosen means the
        // line's settlements are cleared.
        var chosen = (_openEntries ?? Array.Empty<OpenEntry>()).Where(it => _settleChosen.Contains(it.Id) && !it.IsSettledByOthers && _settleAmounts.GetValueOrDefault(it.Id) > 0).ToList();
        // Chosen amounts are stored as magnitudes, so they get the sign of the entry's remaining
        // and are capped again, e.g. remaining -300 with 500 typed gives -300.
        var amounts = chosen.ToDictionary(it => it.Id, it => Math.Sign(it.Remaining) * Math.Min(Math.Abs(it.Remaining), _settleAmounts[it.Id]));
        _settleFor = null;
        _openEntries = null;
        if (line is null) return Task.CompletedTask;
        if (_settleSplit && chosen.Count > 1) return SplitPerInvoiceAsync(line, chosen, amounts);
        return ChangeAsync(line, it =>
        {
            it.Settlements = chosen.Select(entry => (entry.Id, amounts[entry.Id])).ToList();
            if (chosen.Count == 0) return;
            var entry = chosen.Count == 1 ? chosen[0] : null;
            it.InvoiceIdentifier = entry?.Invoice;
            it.Description = (T["Betaling"] + " " + entry?.Description).Trim();
            // Only fills the amount when the line has none, so an amount the user typed is kept;
            // the line is the negated sum, so entries of 300 and 200 give a credit of 500.
            if (it.Debit is null && it.Credit is null) SetAmount(it, -amounts.Values.Sum()); // the line's sign from the settlements (debtor receives -> credit, i.e. an incoming-payment entry)
        });
    }

    /// <summary>One row per settled invoice, on top of the line's own account/contra
    /// — each carrying its own settlement and amount.</summary>
    private async Task SplitPerInvoiceAsync(DraftLine line, IReadOnlyList<OpenEntry> chosen, IReadOnlyDictionary<int, decimal> amounts)
    {
        // The first chosen entry stays on the line itself; every other entry gets its own copy.
        var lineAmount = line.Amount;
        var others = chosen.Skip(1).Select(entry =>
        {
            var copy = SplitCopy(line);
            SetAmount(copy, -amounts[entry.Id]);
            copy.Settlements = [(entry.Id, amounts[entry.Id])];
            copy.Description = T["Betaling"] + " " + entry.Description;
            return copy;
        }).ToList();
        var index = _lines.IndexOf(line);
        // Extra rows go right after the line, or at the end if it is no longer in the list.
        _lines.InsertRange(index < 0 ? _lines.Count : index + 1, others);
        await ChangeAsync(line, it =>
        {
            SetAmount(it, -amounts[chosen[0].Id]);
            it.Settlements = [(chosen[0].Id, amounts[chosen[0].Id])];
            it.Description = it.Description is { Length: > 0 } desc ? desc + " / " + chosen[0].Description : T["Betaling"] + " " + chosen[0].Description;
        });
        foreach (var entry in others)
        {
            // Copies are saved without awaiting, so their saves may finish after this method
            // returns.
            _ = SaveAsync(entry);
        }
    }

    // Kopi af linjens konteringsfelter til en ekstra række ved opdeling pr. faktura.
    private static DraftLine SplitCopy(DraftLine source) => new()
    {
        AppendixNo = source.AppendixNo, Kind = source.Kind, Date = source.Date,
        AccountId = source.AccountId, ContraAccountId = source.ContraAccountId, ActorId = source.ActorId,
        VatTypeId = source.VatTypeId, RequisitionNumber = source.RequisitionNumber, AlternativeAppendixNumber = source.AlternativeAppendixNumber,
        DueDate = source.DueDate, OrganizationalUnitId = source.OrganizationalUnitId, CurrencyId = source.CurrencyId, CurrencyRate = source.CurrencyRate, CurrencyChanged = source.CurrencyId.HasValue,
    };

    /// <summary>Sets the line's amount from a single signed amount: positive = debit, negative = credit.</summary>
    private static void SetAmount(DraftLine line, decimal amount)
    {
        line.Debit = amount > 0 ? amount : null;
        line.Credit = amount < 0 ? -amount : null;
    }
}
