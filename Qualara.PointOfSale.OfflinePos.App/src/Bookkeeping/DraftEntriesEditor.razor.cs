using System.Globalization;
using System.Text.RegularExpressions;
using Qualara.Accounting.Web.ServiceClients;
using Qualara.PointOfSale.Kernel;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Shared;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using ExhaustiveMatching;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

namespace Qualara.PointOfSale.OfflinePos.App.Bookkeeping;

/// <summary>
///     The postings screen: a grid of draft lines, and on its right the open entries of the
///     customer or the supplier on the line being edited.
/// </summary>
public partial class DraftEntriesEditor : ComponentBase, IAsyncDisposable
{
    [Inject] private Settlements SettlementList { get; set; } = default!;

    /// <summary>
    ///     The open claims of the supplier or customer on the row being edited, filtered by
    ///     appendix number, text and invoice identifier.
    /// </summary>
    private IEnumerable<OpenEntry> ShownOpenEntries
    {
        get
        {
            // A filter that is empty after trimming matches everything. The appendix matches by
            // ordinal prefix, so "12" finds 12 and 123. An entry with no text or invoice never
            // matches a non-empty filter on that field.
            return (_openEntries ?? []).Where(it => (_settleFilterAppendix.Trim().Length == 0 ||
                                                     it.Appendix.ToString(CultureInfo.InvariantCulture)
                                                         .StartsWith(_settleFilterAppendix.Trim(), StringComparison.Ordinal)) &&
                                                    (_settleFilterText.Trim().Length == 0 ||
                                                     it.Description?.Contains(_settleFilterText.Trim(),
                                                         StringComparison.CurrentCultureIgnoreCase) == true) &&
                                                    (_settleFilterInvoice.Trim().Length == 0 ||
                                                     it.Invoice?.Contains(_settleFilterInvoice.Trim(),
                                                         StringComparison.CurrentCultureIgnoreCase) == true));
        }
    }

    /// <summary>
    ///     Settling a claim only works on a line that is open for editing, has its supplier or
    ///     customer set and is of a customer or supplier kind.
    /// </summary>
    private bool CanSettle
    {
        get
        {
            DraftLine? current = _current;
            // Financial lines have no customer or supplier, so they can never be settled.
            return current is { CanEdit: true } && current.ActorId != null &&
                   current.Kind is EntryKind.Debtor or EntryKind.Creditor;
        }
    }

    private async Task RemoveAsync(DraftLine line)
    {
        _error = null;
        try
        {
            // A line never saved has no id and is only dropped locally.
            if (line.Id is { } id)
                await Books.RemoveAsync(id);
            _lines.Remove(line);
            // The old problems may point at the removed line or its appendix, so they are cleared
            // until the next validation.
            _problems = [];
            if (ReferenceEquals(_current, line))
                _current = null;
        }
        catch (Exception ex)
        {
            _error = Errors.Report(ex, nameof(RemoveAsync));
        }
    }

    private async Task UnlockCurrentAsync()
    {
        DraftLine line = _current!;
        if (line is null || !line.IsProtected || line.Id is not { } id)
            return;
        _error = null;
        try
        {
            await Books.UnlockAsync(id);
            line.CanEdit = true;
        }
        catch (Exception ex)
        {
            _error = Errors.Report(ex, nameof(UnlockCurrentAsync));
        }
    }

    /// <summary>
    ///     Drops the line being edited. The new line is removed from Sapera if it has been saved
    ///     and is then emptied, keeping its appendix, date and kind; any other line is removed.
    ///     A line still being saved is left alone.
    /// </summary>
    private async Task RemoveCurrentAsync()
    {
        if (_current is null)
            return;
        if (ReferenceEquals(_current, _new))
        {
            // While the save runs, the line's id may not be known yet, so nothing could be removed
            // in Sapera.
            if (_new.IsSaving)
            {
                _error = T["Linjen gemmes stadig. Prøv igen om et øjeblik."];
                return;
            }
            if (_new.Id is { } id)
            {
                try
                {
                    await Books.RemoveAsync(id);
                }
                catch (Exception ex)
                {
                    _error = Errors.Report(ex, nameof(RemoveCurrentAsync));
                    return;
                }
            }
            _error = null;
            // The new line is replaced rather than cleared, keeping appendix, date and kind for
            // the next entry.
            _new = new DraftLine
            {
                AppendixNo = _new.AppendixNo, Date = _new.Date, Kind = _new.Kind
            };
            _current = _new;
            _focus = FirstCell();
            return;
        }
        if (_current.IsSaving)
        {
            _error = T["Linjen gemmes stadig. Prøv igen om et øjeblik."];
            return;
        }
        await RemoveAsync(_current);
    }

    /// <summary>
    ///     The selected line is taken into a new one: another posting on the same appendix or a
    ///     new one, without retyping the accounts, the amount and the text.
    /// </summary>
    private void Clone()
    {
        DraftLine line = _current!;
        if (line is null || ReferenceEquals(line, _new))
            return;

        // The appendix comes from the new line, not from the copied one, so the copy lands on the
        // appendix being entered.
        _new = new DraftLine
        {
            AppendixNo = _new.AppendixNo,
            Kind = line.Kind,
            Date = line.Date,
            AccountId = line.AccountId,
            ContraAccountId = line.ContraAccountId,
            ActorId = line.ActorId,
            Debit = line.Debit,
            Credit = line.Credit,
            Description = line.Description,
            VatTypeId = line.VatTypeId,
            InvoiceIdentifier = line.InvoiceIdentifier,
            RequisitionNumber = line.RequisitionNumber,
            AlternativeAppendixNumber = line.AlternativeAppendixNumber,
            DueDate = line.DueDate,
            CurrencyId = line.CurrencyId,
            CurrencyRate = line.CurrencyRate,
            CurrencyChanged = line.CurrencyId is not null
        };
        _focus = "debit";
    }

    private async Task ValidateAsync() =>
        await RunAsync(async () =>
        {
            _problems = await Books.ValidateAsync(Draft.Id);
            _message = _problems.Count == 0 ? T["Kladden er gyldig og kan bogføres."] : null;
        });

    /// <summary>
    ///     Asks Sapera what is wrong before booking, so that a closed period is confirmed first,
    ///     and the appendices that cannot be booked can be left out instead of stopping the
    ///     whole draft.
    /// </summary>
    private async Task CheckClosedThenBookAsync()
    {
        var closed = false;
        IReadOnlyList<int> invalid = [];
        await RunAsync(async () =>
        {
            var problems = await Books.ValidateAsync(Draft.Id);
            // Closed-period problems only need confirming. They are not counted as invalid
            // appendices.
            closed = problems.Any(it => it.IsClosedPeriod);
            invalid = problems.Where(it => !it.IsClosedPeriod).Select(it => it.AppendixNo)
                .Distinct().ToList();
            if (closed || invalid.Count > 0)
                _problems = problems;
        });
        // RunAsync turns a failed check into _error. Booking must not go ahead then.
        if (_error is not null)
            return;

        _confirmBook = false;
        if (invalid.Count > 0)
        {
            _skipInvalid = invalid;
            // This is remembered so that, after skipping, the closed period is still confirmed
            // before booking.
            _closedAfterSkip = closed;
        }
        else if (closed)
        {
            _confirmClosed = true;
        }
        else
        {
            await BookAsync();
        }
    }

    /// <summary>
    ///     Books the draft without the invalid appendices. If the period is closed as well, that
    ///     is confirmed first.
    /// </summary>
    private async Task SkipInvalidAsync()
    {
        if (_closedAfterSkip)
        {
            _confirmClosed = true;
            return;
        }
        await BookValidAsync();
    }

    private async Task BookValidAsync()
    {
        // The skip list is cleared first. This way a later BookConfirmedAsync takes the
        // whole-draft path again.
        IReadOnlyList<int> invalid = _skipInvalid ?? [];
        _skipInvalid = null;
        _confirmClosed = false;
        // Only lines that have an appendix number take part. Each appendix is booked once, minus
        // those Sapera reported as invalid.
        List<int> valid = _lines.Select(it => it.AppendixNo).OfType<int>().Distinct().Except(invalid)
            .ToList();
        if (valid.Count == 0)
        {
            _message = T["Der var intet at bogføre."];
            return;
        }
        await RunAsync(async () =>
        {
            BookingOutcome result = await Books.BookAppendicesAsync(Draft.Id, valid);
            _problems = result.Problems;
            await ReloadAsync();
            _focus = FirstCell();
        });
    }

    /// <summary>
    /// A skip list set means the user chose to leave the invalid appendices out, so only the valid
    /// ones are booked.
    /// </summary>
    private Task BookConfirmedAsync() => _skipInvalid is null ? BookAsync() : BookValidAsync();

    private async Task BookAsync()
    {
        _confirmBook = false;
        _confirmClosed = false;
        await RunAsync(async () =>
        {
            BookingOutcome result = await Books.BookAsync(Draft.Id);
            _problems = result.Problems;
            // A result code not listed here throws. RunAsync then reports it as an error.
            _message = result.Result switch
            {
                BookDraftEntriesResultCode.Success => T.Format(
                    "Kladden er bogført (bogføring {0}).",
                    result.BookingOperationId?.ToString(CultureInfo.InvariantCulture) ?? "–"),
                BookDraftEntriesResultCode.PartlyBooked => T[
                    "Kladden er delvist bogført; bilagene herunder blev ikke bogført."],
                BookDraftEntriesResultCode.NothingToBook => T["Der var intet at bogføre."],
                BookDraftEntriesResultCode.Fail or
                    BookDraftEntriesResultCode.ExportValidationError => null,
                _ => throw ExhaustiveMatch.Failed(result.Result)
            };
            // The failure codes show an error instead of a message. The reload still follows.
            if (result.Result is BookDraftEntriesResultCode.Fail
                or BookDraftEntriesResultCode.ExportValidationError)
                _error = T["Sapera bogførte ikke kladden. Se bilagene herunder."];
            await ReloadAsync();
            _focus = FirstCell();
        });
    }

    private async Task BookAppendixAsync()
    {
        if (_confirmAppendix is not { } appendix)
            return;
        // This is cleared before booking, so the confirmation closes even if booking fails.
        _confirmAppendix = null;
        await RunAsync(async () =>
        {
            BookingOutcome result = await Books.BookAppendicesAsync(Draft.Id, [appendix]);
            _problems = result.Problems;
            // PartlyBooked counts as success for a single appendix.
            if (result.Result is BookDraftEntriesResultCode.Success
                or BookDraftEntriesResultCode.PartlyBooked)
                _message = T.Format("Bilag {0} er bogført.", appendix);
            else
                _error = T.Format("Sapera bogførte ikke bilag {0}.", appendix);
            await ReloadAsync();
            _focus = FirstCell();
        });
    }

    /// <summary>
    ///     Toggles between the selected line's accounts and every account hit by the lines of
    ///     the kladde, and then off again.
    /// </summary>
    private async Task ToggleMovementsAsync()
    {
        if (_movements is not null && _allAccounts)
        {
            _movements = null;
            _allAccounts = false;
            return;
        }

        // The first call shows the selected line's accounts. The second, with movements already
        // shown, shows all accounts. The third hides them.
        bool all = _movements is not null;
        await RunAsync(async () =>
        {
            _movements = await Books.MovementsAsync(Draft.Id, all);
            _allAccounts = all;
        });
    }

    /// <summary>
    /// The error and the message are cleared up front, so only the outcome of this action is shown.
    /// Exceptions end up in _error, never thrown to the caller.
    /// </summary>
    private async Task RunAsync(Func<Task> action)
    {
        _busy = true;
        _error = null;
        _message = null;
        try
        {
            await action();
        }
        catch (Exception ex)
        {
            _error = Errors.Report(ex, nameof(RunAsync));
        }
        finally
        {
            _busy = false;
        }
    }

    /// <summary>
    ///     An account field needs a number that is on the account list. The VAT type follows the
    ///     account, except when the draft is set to not take it from there.
    /// </summary>
    internal void SetAccount(DraftLine line, object? value)
    {
        LedgerAccount? account = Account(value);
        line.AccountId = account?.Id;
        if (account is not null && !Draft.SkipVatFromAccount)
            line.VatTypeId = account.VatTypeId;
        if (account is null && !string.IsNullOrWhiteSpace(value?.ToString()))
            _error = T.Format("Finanskonto {0} findes ikke (eller er lukket for posteringer).",
                value!.ToString()!.Trim());
    }

    /// <summary>
    ///     The contra account has the same rules as the line's account, with no VAT of its own.
    /// </summary>
    private void SetContraAccount(DraftLine line, object? value)
    {
        LedgerAccount? account = Account(value);
        line.ContraAccountId = account?.Id;
        if (account is null && !string.IsNullOrWhiteSpace(value?.ToString()))
            _error = T.Format("Modkonto {0} findes ikke (eller er lukket for posteringer).",
                value!.ToString()!.Trim());
    }

    private static void SetKind(DraftLine line, object? value)
    {
        // A value that is not a defined kind is ignored and the line keeps its kind.
        if (!int.TryParse(value?.ToString(), out int kind) ||
            !Enum.IsDefined(typeof(EntryKind), kind))
            return;

        line.Kind = (EntryKind)kind;
        // A financial line has no customer or supplier.
        if (line.Kind == EntryKind.Financial)
            line.ActorId = null;
    }

    /// <summary>
    ///     A receivable or payable field is looked up as it is being typed. Two characters are
    ///     enough to search for a customer or a supplier; a value already picked, ending in its
    ///     number in brackets, is not searched again.
    /// </summary>
    internal async Task SearchActorsAsync(DraftLine line, object? value)
    {
        string typed = value?.ToString() ?? "";
        // A picked value looks like "Name (123)". Searching on it again would replace the hits the
        // pick was made from.
        if (typed.Length < 2 || Regex.IsMatch(typed, @"\(\d+\)\s*$"))
            return;
        try
        {
            _actorHits = await Books.SearchActorsAsync(line.Kind, typed);
        }
        catch (Exception ex)
        {
            _actorHits = [];
            _error = Errors.Report(ex, nameof(SearchActorsAsync));
        }
    }

    /// <summary>
    ///     A receivable or payable field is a customer or supplier picked from the search hits
    ///     or one already known. Picking it fills in the line's defaults for that actor: account,
    ///     contra account, VAT type, text and due date.
    /// </summary>
    internal async Task SetActorAsync(DraftLine line, object? value)
    {
        string name = value?.ToString()?.Trim() ?? "";
        if (name.Length == 0)
        {
            // Without an actor, the settlements picked for the old one no longer apply.
            if (line.ActorId is not null)
                line.Settlements = new List<(int AppendixId, decimal Amount)>();
            line.ActorId = null;
            return;
        }
        Match match = Regex.Match(name, @"\((\d+)\)\s*$");
        LedgerActor? actor;
        // The number in brackets is looked up first among the current hits, then among the names
        // already seen. This lets a value shown by ActorCaption be accepted without a new search.
        if (match.Success && int.TryParse(match.Groups[1].Value, out int code))
            actor = _actorHits.FirstOrDefault(it => it.Id == code) ??
                    (_actorNames.TryGetValue(code, out string? known) ? new LedgerActor(code, known) : null);
        else
            actor = _actorHits.Count == 1 ? _actorHits[0] : null;
        if (actor is null)
        {
            _error = T.Format("{0} er ikke fundet. Vælg fra listen.", name);
            return;
        }

        if (line.ActorId != actor.Id)
            // Another customer or supplier means other claims: the ones picked for the old one no longer apply.
            line.Settlements = new List<(int AppendixId, decimal Amount)>();
        line.ActorId = actor.Id;
        // This is remembered so that ActorCaption can show the name later without a search.
        _actorNames[actor.Id] = actor.Name;
        try
        {
            ActorDefaults defaults = await Books.ActorDefaultsAsync(line.Kind, actor.Id, line.Date);
            // Only the account is overwritten by a default. The contra account and the text are
            // filled only when empty, and the due date only when a default exists.
            line.AccountId = defaults.AccountId ?? line.AccountId;
            line.ContraAccountId ??= defaults.ContraAccountId;
            if (defaults.VatTypeId is not null && !Draft.SkipVatFromAccount)
                line.VatTypeId = defaults.VatTypeId;
            if (string.IsNullOrWhiteSpace(line.Description) && defaults.Description is not null)
                line.Description = defaults.Description;
            line.DueDate = defaults.DueDate ?? line.DueDate;
        }
        catch (Exception ex)
        {
            _error = T.Format("Kundens eller leverandørens opsætning kunne ikke hentes: {0}",
                Errors.Report(ex, nameof(SetActorAsync)));
        }
    }

    /// <summary>
    ///     What is shown in a receivable or payable field: the actor's caption when its name is
    ///     known, otherwise just its number in brackets.
    /// </summary>
    internal string? ActorCaption(int? id) =>
        id is not { } value
            ? null
            : _actorNames.TryGetValue(value, out string? name)
                ? new LedgerActor(value, name).Caption
                : $"({value})";

    /// <summary>The account behind a number typed at the start of the value, if it is on the list.</summary>
    private LedgerAccount? Account(object? value)
    {
        // Only the leading digits count, so "1010 Cash" gives account number 1010.
        Match match = Regex.Match(value?.ToString() ?? "", @"^\s*(\d+)");
        return match.Success && int.TryParse(match.Groups[1].Value, out int number)
            ? _accounts?.FirstOrDefault(it => it.Number == number)
            : null;
    }

    private LedgerAccount? AccountOf(int? id) =>
        id is not { } accountId ? null : _accounts?.FirstOrDefault(it => it.Id == accountId);

    /// <summary>Where the cursor goes for a new line, as the draft is set up.</summary>
    private string FirstCell() =>
        Draft.DefaultCell switch
        {
            DefaultSelectedCellKind.Date => "date",
            DefaultSelectedCellKind.Account => "account",
            DefaultSelectedCellKind.SameAsLineAbove or DefaultSelectedCellKind.Appendix => "appendix",
            DefaultSelectedCellKind.EntryKind => "kind",
            DefaultSelectedCellKind.Actor => "actor",
            _ => throw ExhaustiveMatch.Failed(Draft.DefaultCell)
        };

    internal string RowClass(DraftLine line) =>
        string.Join(" ", new[]
        {
            "ledger-line",
            ReferenceEquals(line, _new) ? "ledger-new" : null,
            line.IsSaving ? "ledger-saving" : null,
            line.CanEdit ? null : "ledger-locked",
            line.SaveError is not null ? "ledger-failed" : null,
            _problems.Any(it =>
                (it.LineId == line.Id && line.Id is not null) ||
                (it.AppendixNo == line.AppendixNo && it.LineId is null))
                ? "ledger-invalid"
                : null
        }.OfType<string>());

    /// <summary>
    ///     Marks a column that may not be left empty on the new line, once that line has been
    ///     started and while it is not complete.
    /// </summary>
    internal string Missing(DraftLine line, string column) =>
        !ReferenceEquals(line, _new) || line.IsBlank || line.IsComplete
            ? ""
            : (column switch
            {
                "appendix" => line.AppendixNo is null,
                "account" => line.AccountId is null,
                "actor" => line.Kind != EntryKind.Financial && line.ActorId is null,
                "amount" => line.Amount == 0,
                "text" => string.IsNullOrWhiteSpace(line.Description),
                _ => false
            })
            ? "ledger-missing"
            : "";

    /// <summary>The new line, started but not yet given an id by Sapera.</summary>
    private bool IsUnsaved(DraftLine line) => ReferenceEquals(line, _new) && !line.IsBlank && line.Id is null;

    private static int? Int(object? value) =>
        int.TryParse(value?.ToString()?.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture,
            out int number)
            ? number
            : null;

    private static decimal? Amount(object? value)
    {
        // An amount goes in as a positive number and the side decides the sign.
        decimal? number = NumberExpression.Evaluate(value?.ToString());
        // Zero and anything that does not evaluate give null, which leaves no amount. The sign is
        // dropped, so -50 and 50 both give 50.
        return number is { } it and not 0 ? Math.Abs(it) : null;
    }

    /// <summary>
    /// Only yyyy-MM-dd is accepted. The offset is the local one on that day, so summer time is
    /// taken into account.
    /// </summary>
    private static DateTimeOffset? Day(object? value) =>
        DateTime.TryParseExact(value?.ToString(), "yyyy-MM-dd", CultureInfo.InvariantCulture,
            DateTimeStyles.None, out DateTime day)
            ? new DateTimeOffset(day, TimeZoneInfo.Local.GetUtcOffset(day))
            : null;

    private static string Money(decimal? value) => value?.ToString("N2", Danish) ?? "";

    /// <summary>
    ///     The currency of the line: a non-default currency with its rate fetched for the line's
    ///     date, or back to the money of the books.
    /// </summary>
    internal async Task SetCurrencyAsync(DraftLine line, object? value)
    {
        // An unknown id, or the default currency, maps to null, meaning the money of the books.
        int? currencyId = int.TryParse(value?.ToString(), out int chosen) &&
                          _currencies.Any(it => it.Id == chosen && !it.IsDefault)
            ? chosen
            : null;
        // Picking the same currency again keeps the rate already on the line instead of fetching
        // it again.
        if (currencyId == line.CurrencyId)
            return;
        line.CurrencyId = currencyId;
        // The rate can come back null when Sapera has none for that date. RateAsync has then
        // already set the error.
        line.CurrencyRate = currencyId is { } id ? await RateAsync(id, line.Date) : null;
        // The amount stays as typed.
        line.CurrencyChanged = true;
    }

    /// <summary>
    ///     The amount recalculated in the money of the books when the amount is typed in a
    ///     currency line.
    /// </summary>
    internal void SetCurrencyAmount(DraftLine line, object? value)
    {
        // Nothing changes without a positive rate or a non-zero amount. This keeps the
        // division-free conversion away from missing rates.
        if (line.CurrencyRate is not { } rate || rate <= 0 || Amount(value) is not { } amount)
            return;
        SetBooksAmount(line, DraftLine.ToBooks(amount, rate));
    }

    /// <summary>
    ///     A new date gives a currency line a new rate: what was in the currency stays and the
    ///     amount in the books follows along.
    /// </summary>
    internal async Task SetDateAsync(DraftLine line, object? value)
    {
        // A date that does not parse keeps the line's current date. The rate is still fetched
        // again for that date.
        DateTimeOffset date = Day(value) ?? line.Date;
        // This is read before the rate is replaced, so the amount kept in the currency is the one
        // under the old rate. The books amount is then recomputed from it.
        decimal? inCurrency = line.CurrencyAmount;
        line.Date = date;
        if (line.CurrencyId is not { } currencyId)
            return;
        line.CurrencyRate = await RateAsync(currencyId, date);
        line.CurrencyChanged = true;
        // With no rate from Sapera, or a rate of zero or below, the books amount stays as it was.
        if (inCurrency is { } amount && line.CurrencyRate is { } rate and > 0)
            SetBooksAmount(line, DraftLine.ToBooks(amount, rate));
    }

    private static void SetBooksAmount(DraftLine line, decimal amount)
    {
        // Zero and positive amounts go to debit. A negative amount goes to credit with its sign
        // flipped, so -120.50 becomes Credit 120.50 with Debit cleared. Only one side is ever set.
        line.Debit = amount >= 0 ? amount : null;
        line.Credit = amount < 0 ? -amount : null;
    }

    private async Task<decimal?> RateAsync(int currencyId, DateTimeOffset date)
    {
        decimal? rate;
        try
        {
            rate = await Books.ExchangeRateAsync(currencyId, date);
        }
        catch (Exception ex)
        {
            _error = Errors.Report(ex, nameof(RateAsync));
            return null;
        }
        if (rate is null)
            _error = T.Format("Sapera har ingen kurs for {0} den {1}.",
                _currencies.FirstOrDefault(it => it.Id == currencyId)?.IsoCode ?? "",
                date.ToString("dd-MM-yyyy", Danish));
        return rate;
    }

    private string CurrencyCode(int? currencyId) =>
        _currencies.FirstOrDefault(it => currencyId is { } id ? it.Id == id : it.IsDefault)?.IsoCode
        ?? "";

    public async ValueTask DisposeAsync()
    {
        if (_module is not null)
        {
            try
            {
                await _module.DisposeAsync();
            }
            catch (Exception ex) when (ex is JSDisconnectedException or TaskCanceledException)
            {
            }
        }
        _self?.Dispose();
        _saves.Dispose();
    }
}
