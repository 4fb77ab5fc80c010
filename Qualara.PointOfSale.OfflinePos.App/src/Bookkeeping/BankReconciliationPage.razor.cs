/*
 * Runs the bank reconciliation page, which shows a draft's bank lines beside the candidate entries
 * they can be matched with. OnInitializedAsync loads the list of drafts. OpenAsync resets
 * per-draft state, then loads lines, candidates and balance. Each user action goes through
 * RunAsync, which sets _busy, clears _error and reports any failure. Actions that change data end
 * with ReloadAsync, which also clears the selection held in the two hash sets. WaitForBankAsync
 * runs unawaited in the background and polls the bank service; it stops when the page is disposed
 * or another draft is opened.
 */
using System.Globalization;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.App.Bookkeeping;

/// <summary>
///     Bankafstemning. Bankens posteringer (venstre) lægges ved siden af Saperas posteringer, og valgte
///     par markeres som afstemt. Posteringerne læses fra en bankfil eller hentes fra banken.
/// </summary>
public partial class BankReconciliationPage : IDisposable
{
    /// <summary>
    /// Parses the amount filter and formats money, so a typed "1.234,50" reads as 1234.50.
    /// </summary>
    private static readonly CultureInfo Danish = CultureInfo.GetCultureInfo("da-DK");

    // Hver side har sit eget gitterfilter.
    private readonly GridFilter _lineFilter = new();
    private readonly GridFilter _candidateFilter = new();

    /// <summary>
    /// Replaced by each ReloadAsync; candidates and the not-matched total are refreshed in the same
    /// call.
    /// </summary>
    private IReadOnlyList<BankLine> _lines = Array.Empty<BankLine>();
    private IReadOnlyList<MatchCandidate> _candidates = Array.Empty<MatchCandidate>();
    private IReadOnlyList<DraftSummary> _postingDrafts = Array.Empty<DraftSummary>();
    private IReadOnlyList<LedgerAccount> _accounts = Array.Empty<LedgerAccount>();
    /// <summary>
    /// Selection keys are BankLine.Id for bank lines and MatchCandidate.Key for candidates.
    /// ReloadAsync empties both sets.
    /// </summary>
    private readonly HashSet<int> _chosenLines = [];
    private readonly HashSet<string> _chosenCandidates = [];
    /// <summary>
    /// Stays null until the first LoadDraftsAsync finishes. After any load, including a failed one,
    /// it holds a list.
    /// </summary>
    private IReadOnlyList<BankDraft>? _drafts;
    private BankDraft? _open;
    private IReadOnlyList<AiiaBankAccount> _aiiaAccounts = [];
    private string _aiiaAccountId = "";
    /// <summary>
    /// Refreshed by ReloadAsync from NotMatchedAmountAsync and shown in the auto-match message.
    /// </summary>
    private decimal _notMatched;
    private BankBalance? _balance;

    /// <summary>
    ///     Banken henter posteringerne i baggrunden; listen opdateres, når de er hentet.
    /// </summary>
    private bool _loadingFromBank;

    /// <summary>
    ///     Der spørges, før alle linjer fra bankfilen fjernes fra afstemningen.
    /// </summary>
    private bool _confirmClearDraft;

    /// <summary>
    ///     Siden er lukket; der ventes ikke længere på banken.
    /// </summary>
    private bool _disposed;

    private bool _onlyRemoved;
    /// <summary>
    /// Day window passed to CandidatesAsync and AutoMatchAsync. OpenAsync and SaveSettingsAsync
    /// overwrite it with the draft's ThresholdInDays.
    /// </summary>
    private int _days = 5;
    /// <summary>
    /// Largest absolute difference allowed between chosen items before IsOutsideLimit becomes true.
    /// It is loaded in OpenAsync.
    /// </summary>
    private decimal _trivialityLimit;
    private bool _showMatched;
    private bool _busy;
    private string? _error;
    private string? _message;
    /// <summary>
    /// Draft whose settings are being edited. SaveSettingsAsync stores it and then sets it back to
    /// null.
    /// </summary>
    private BankDraft? _settings;
    private bool _creating;
    private bool _confirmDelete;
    private string _newName = "";
    private string _newAccount = "";

    /// <summary>
    ///     Tidsrummet, som posteringerne hentes fra banken for.
    /// </summary>
    private DateTime _fetchFrom;

    /// <summary>
    /// End day of the fetch window, inclusive. FetchAsync passes the start of the following day as
    /// the upper bound.
    /// </summary>
    private DateTime _fetchTo;

    /// <summary>
    ///     Den bankpostering, som er ved at blive slettet, med det bilag, den er bogført som, hvis der
    ///     er et. Bilaget tilbageføres først, når der er spurgt.
    /// </summary>
    private (BankLine Line, (int ButtId, int BilagIdnr)? Appendix)? _deleting;

    /// <summary>
    ///     Kladden i Sapera, som ikke-afstemte linjer bogføres i.
    /// </summary>
    private int _targetDraftId;

    /// <summary>
    /// Holds one grid's filter and sort criteria. An empty string or a null criterion means that
    /// criterion is not applied.
    /// </summary>
    private sealed class GridFilter
    {
        public string Text { get; set; } = "";
        public string Amount { get; set; } = "";
        public string Account { get; set; } = "";
        public DateTime? From { get; set; }
        public DateTime? To { get; set; }
        public bool? Matched { get; set; }
        public bool? Processed { get; set; }

        /// <summary>
        ///     Sortér efter Beløb.
        /// </summary>
        public bool ByAmount { get; set; }

        /// <summary>
        /// Also true when only ByAmount is set, so sorting alone counts as an active filter.
        /// </summary>
        public bool IsSet => From is not null || To is not null || Text.Length > 0 || Amount.Length > 0 ||
                             Account.Length > 0 || Matched is not null || Processed is not null || ByAmount;

        /// <summary>
        /// Checks the criteria in order and returns false at the first one that fails. A row passes
        /// only when every set criterion accepts it.
        /// </summary>
        public bool Shows(DateTimeOffset date, string text, decimal amount, bool matched,
            int? account = null, bool? processed = null)
        {
            // Compares against the row's local calendar date, so both From and To include their
            // whole day.
            if (From is { } from && date.ToLocalTime().Date < from.Date)
            {
                return false;
            }

            if (To is { } to && date.ToLocalTime().Date > to.Date)
            {
                return false;
            }

            if (Text.Length > 0 && !text.Contains(Text.Trim(), StringComparison.CurrentCultureIgnoreCase))
            {
                return false;
            }

            // Compares absolute values, so a filter of "500" shows both 500 and -500. Text that
            // fails to parse in Danish format leaves the amount criterion unapplied.
            if (Amount.Length > 0 && decimal.TryParse(Amount, NumberStyles.Number, Danish, out var value) &&
                Math.Abs(amount) != Math.Abs(value))
            {
                return false;
            }

            // Prefix match on the invariant digits, so "10" matches accounts 1000 and 1050. A row
            // with no account never passes once this filter has text.
            if (Account.Length > 0 &&
                !(account?.ToString(CultureInfo.InvariantCulture).StartsWith(Account.Trim(), StringComparison.Ordinal) ??
                  false))
            {
                return false;
            }

            if (Matched is { } wanted && matched != wanted)
            {
                return false;
            }

            // Passes when no Processed criterion is set. Otherwise the row's processed value must
            // equal it, and a null processed value fails.
            return Processed is not { } seen || processed == seen;
        }

        public void Clear()
        {
            From = null;
            To = null;
            Text = "";
            Amount = "";
            Account = "";
            Matched = null;
            Processed = null;
            ByAmount = false;
        }
    }

    [Inject]
    private TimeProvider Time { get; set; } = null!;

    [Inject]
    private PostingArchive Archive { get; set; } = null!;

    [Inject]
    private PostingDrafts Drafts { get; set; } = null!;

    [Inject]
    private BankReconciliations Bank { get; set; } = null!;

    [Inject]
    private Shared.Components.UiErrors Errors { get; set; } = null!;

    [Inject]
    private Texts T { get; set; } = null!;

    /// <summary>
    /// Bank lines that pass the line filter, sorted by amount when ByAmount is set. Otherwise they
    /// keep the order the service returned.
    /// </summary>
    private IReadOnlyList<BankLine> ShownLines => Sorted(_lines.Where(it => _lineFilter.Shows(it.Date, it.Text, it.Amount, it.IsMatched, it.AccountNumber, it.IsProcessed)),
        _lineFilter, it => it.Amount);

    /// <summary>
    /// Candidates are filtered without the processed criterion, because Shows is called with no
    /// processed value.
    /// </summary>
    private IReadOnlyList<MatchCandidate> ShownCandidates => Sorted(_candidates.Where(it => _candidateFilter.
        Shows(it.Date, it.Text, it.Amount, it.IsMatched, it.AccountNumber)), _candidateFilter, it => it.Amount);

    /// <summary>
    /// OrderBy sorts ascending by signed amount, so -200 comes before 50. ToList fixes the result
    /// for each render.
    /// </summary>
    private static IReadOnlyList<T> Sorted<T>(IEnumerable<T> shown, GridFilter filter,
        Func<T, decimal> amount) =>
        filter.ByAmount ? shown.OrderBy(amount).ToList() : shown.ToList();

    private void ClearGridFilters()
    {
        _lineFilter.Clear();
        _candidateFilter.Clear();
    }

    /// <summary>
    /// Maps a select's value to a tri-state filter value. "yes" and "no" give true and false;
    /// anything else, including null, gives null.
    /// </summary>
    private static bool? YesNo(object? value) => value?.ToString() switch
    {
        "yes" => true,
        "no" => false,
        _ => null
    };

    /// <summary>
    /// Reverse of YesNo, so a null criterion selects the empty option.
    /// </summary>
    private static string YesNoValue(bool? value) => value switch
    {
        true => "yes",
        false => "no",
        _ => ""
    };

    /// <summary>
    /// Parses a date input's value with the invariant culture. Empty or unparsable input gives
    /// null, which clears that date criterion.
    /// </summary>
    private static DateTime? Day(object? value) =>
        DateTime.TryParse(value?.ToString(), CultureInfo.InvariantCulture, DateTimeStyles.None, out var day)
            ? day
            : null;

    /// <summary>
    /// Only chosen lines that are still unmatched count toward matching. Chosen matched lines feed
    /// ClearChosenMatchesAsync instead.
    /// </summary>
    private IReadOnlyList<BankLine> ChosenOpenLines => _lines
        .Where(it => _chosenLines.Contains(it.Id) && !it.IsMatched).ToList();

    private IReadOnlyList<MatchCandidate> ChosenOpenCandidates => _candidates
        .Where(it => _chosenCandidates.Contains(it.Key) && !it.IsMatched).ToList();

    private IReadOnlyList<BankLine> ChosenMatchedLines => _lines
        .Where(it => _chosenLines.Contains(it.Id) && it.IsMatched).ToList();

    private IReadOnlyList<MatchCandidate> ChosenMatchedCandidates => _candidates
        .Where(it => _chosenCandidates.Contains(it.Key) && it.IsMatched).ToList();

    private decimal Difference => ChosenOpenLines.Sum(it => it.Amount) - ChosenOpenCandidates.Sum(it => it.Amount);

    /// <summary>
    ///     Forskellen mellem de valgte posteringer er større end bagatelgrænsen.
    /// </summary>
    private bool IsOutsideLimit =>
        ChosenOpenLines.Count + ChosenOpenCandidates.Count >= 2 && Math.Abs(Math.Round(Difference, 2)) > _trivialityLimit;

    private bool AnyChosen => _chosenLines.Count + _chosenCandidates.Count > 0;

    private bool AnyChosenMatched => ChosenMatchedLines.Count + ChosenMatchedCandidates.Count > 0;

    private void ClearSelection()
    {
        _chosenLines.Clear();
        _chosenCandidates.Clear();
    }

    /// <summary>
    ///     Fjerner afstemningen fra de valgte posteringer, på begge sider.
    /// </summary>
    private async Task ClearChosenMatchesAsync()
    {
        if (_open is not { } draft || !AnyChosenMatched)
        {
            return;
        }

        // Captured before RunAsync because ReloadAsync empties the selection these properties read
        // from.
        var lines = ChosenMatchedLines;
        var candidates = ChosenMatchedCandidates;

        await RunAsync(async () =>
        {
            // Each candidate may carry a draft entry id or a financial entry id. OfType<int> drops
            // the nulls, so each id reaches the list it belongs to.
            await Bank.ClearMatchesAsync(
                draft.Id,
                lines.Select(it => it.Id).ToList(),
                candidates.Select(it => it.DraftEntryId).OfType<int>().ToList(),
                candidates.Select(it => it.FinancialEntryId).OfType<int>().ToList());
            await ReloadAsync();
        });
    }

    /// <summary>
    ///     Fjerner alle linjer fra bankfilen i en kladde, der ikke hentes fra banken.
    /// </summary>
    private async Task ClearDraftAsync()
    {
        // The confirmation closes even when the call returns early.
        _confirmClearDraft = false;
        // Drafts flagged IsAiia are skipped, so only file-based drafts can be cleared this way.
        if (_open is not { } draft || draft.IsAiia)
        {
            return;
        }

        await RunAsync(async () =>
        {
            await Bank.ClearDraftAsync(draft.Id);
            await ReloadAsync();
        });
    }

    protected override async Task OnInitializedAsync()
    {
        await LoadDraftsAsync();
    }

    private async Task LoadDraftsAsync()
    {
        _error = null;
        // An offline failure shows a fixed message instead of a report. Either failure leaves an
        // empty draft list, so the page still renders.
        try
        {
            _drafts = await Bank.DraftsAsync();
            _accounts = await Drafts.AccountsAsync();
        }
        catch (JalbeZa.OfflineException)
        {
            _drafts = Array.Empty<BankDraft>();
            _error = T["Sapera kan ikke nås lige nu. Bogføringen kræver forbindelse."];
        }
        catch (Exception failure) when (failure is not OutOfMemoryException)
        {
            _drafts = Array.Empty<BankDraft>();
            _error = Errors.Report(failure, nameof(LoadDraftsAsync));
        }
    }

    private async Task OpenAsync(BankDraft draft)
    {
        _open = draft;
        // The draft's stored settings seed the page values; a missing target draft becomes 0.
        _days = draft.ThresholdInDays;
        _showMatched = draft.ShowMatched;
        _targetDraftId = draft.TargetDraftId ?? 0;
        _message = null;
        _balance = null;
        // Clears state from a previously opened draft so nothing carries over to this one.
        _aiiaAccounts = [];
        _aiiaAccountId = "";
        _onlyRemoved = false;
        _deleting = null;

        // Som standard hentes den seneste måned.
        var today = Time.GetLocalNow().Date;
        // Default fetch window is the last 31 days up to and including today, taken from the
        // injected clock.
        _fetchFrom = today.AddDays(-31);
        _fetchTo = today;

        await RunAsync(async () =>
        {
            _postingDrafts = await Drafts.DraftsAsync();
            // Loaded before ReloadAsync so IsOutsideLimit uses this draft's limit once the rows
            // appear.
            _trivialityLimit = await Bank.MatchTrivialityLimitAsync();
            await ReloadAsync();
            await LoadBalanceAsync();

            // Er banken allerede i gang med at hente, ventes der på den.
            if (draft.IsAiia && await Bank.IsLoadingFromBankAsync(draft.Id))
            {
                // Not awaited, so RunAsync finishes and _busy clears while polling continues.
                _ = WaitForBankAsync(draft);
            }
        });
    }

    /// <summary>
    ///     Henter saldoen i Sapera og i banken og forskellen mellem dem.
    /// </summary>
    private async Task LoadBalanceAsync()
    {
        if (_open is not { } draft)
        {
            return;
        }

        // Maps the draft's account number to the ledger account id. The id is null when no loaded
        // account has that number.
        var account = _accounts.FirstOrDefault(it => it.Number == draft.AccountNumber)?.Id;
        _balance = await Bank.BalanceAsync(draft, account);

        // Har kladden endnu ingen bankkonto, skal der vælges en blandt Aiias konti.
        if (draft.IsAiia && _balance is { HasBankAccount: false, IsFailed: false })
        {
            _aiiaAccounts = await Bank.AiiaAccountsAsync(draft.Id);
        }
    }

    private async Task ChooseAiiaAccountAsync()
    {
        if (_open is not { } draft)
        {
            return;
        }

        await RunAsync(async () =>
        {
            // Reloads the balance afterwards, so the chosen account shows its balance.
            await Bank.ChooseAiiaAccountAsync(draft.Id, _aiiaAccountId);
            await LoadBalanceAsync();
        });
    }

    /// <summary>
    ///     Beder banken om kontoens seneste saldo og posteringer.
    /// </summary>
    private async Task SyncAsync()
    {
        if (_open is not { } draft)
        {
            return;
        }

        await RunAsync(async () =>
        {
            var updated = await Bank.SyncWithBankAsync(draft.Id);

            // Kræver banken et nyt login, vises det ved saldoen.
            if (!updated && _balance is not null)
            {
                _balance = _balance with { IsLoginRequired = true };
            }
            else if (updated)
            {
                _message = T["Banken synkroniseres. Saldo og posteringer opdateres, når de er hentet."];
                _ = WaitForBankAsync(draft);
            }
        });
    }

    /// <summary>
    ///     Venter i baggrunden, til banken har hentet posteringerne, og læser dem så igen.
    /// </summary>
    private async Task WaitForBankAsync(BankDraft draft)
    {
        // Set before the first delay so the loading indicator appears at once.
        _loadingFromBank = true;
        StateHasChanged();
        try
        {
            // Polls at most 40 times, 3 seconds apart, which is about two minutes. The delay runs
            // on the injected TimeProvider.
            for (var tries = 0; tries < 40; tries++)
            {
                await Task.Delay(TimeSpan.FromSeconds(3), Time);
                // Checked after each delay, so disposing the page or opening another draft stops
                // polling within one interval.
                if (_disposed || _open?.Id != draft.Id)
                {
                    return;
                }

                if (!await Bank.IsLoadingFromBankAsync(draft.Id))
                {
                    break;
                }
            }

            // Also reached when all 40 tries pass while the bank is still loading, so the page
            // then shows whatever has arrived.
            if (!_disposed && _open?.Id == draft.Id)
            {
                await ReloadAsync();
                await LoadBalanceAsync();
            }
        }
        catch (Exception failure) when (failure is not OutOfMemoryException)
        {
            _error = Errors.Report(failure, nameof(WaitForBankAsync));
        }
        finally
        {
            _loadingFromBank = false;
            if (!_disposed)
            {
                // InvokeAsync re-renders through the component's dispatcher, because no event
                // handler awaits this method.
                await InvokeAsync(StateHasChanged);
            }
        }
    }

    /// <summary>
    ///     Når siden lukkes, holder ventningen på banken op.
    /// </summary>
    public void Dispose()
    {
        // Only sets the flag; a running WaitForBankAsync sees it at its next check.
        _disposed = true;
    }

    private async Task ReloadAsync()
    {
        if (_open is not { } draft)
        {
            return;
        }

        // Markeringen gælder de posteringer, der vistes før.
        _chosenLines.Clear();
        _chosenCandidates.Clear();

        _lines = await Bank.LinesAsync(draft.Id, _showMatched, _onlyRemoved);
        _candidates = await Bank.CandidatesAsync(draft.Id, draft.AccountNumber, _showMatched, _days);
        _notMatched = await Bank.NotMatchedAmountAsync(draft.Id);
    }

    private async Task BackAsync()
    {
        _open = null;
        _error = null;
        await LoadDraftsAsync();
    }

    private async Task CreateAsync()
    {
        // The account must parse as an int after trimming, so " 1234 " is accepted and "12-34" is
        // rejected.
        if (string.IsNullOrWhiteSpace(_newName) || !int.TryParse(_newAccount.Trim(), out var account))
        {
            _error = T["Skriv et navn og bankkontoens nummer."];
            return;
        }

        await RunAsync(async () =>
        {
            await Bank.CreateDraftAsync(_newName, account);
            _creating = false;
            _newName = "";
            _newAccount = "";
            // The list is refreshed inside RunAsync, so a failed create leaves the form open with
            // its input.
            _drafts = await Bank.DraftsAsync();
        });
    }

    /// <summary>
    ///     Indlæser en bankfil (CSV) i kladden.
    /// </summary>
    private async Task ImportAsync(InputFileChangeEventArgs e)
    {
        if (_open is not { } draft)
        {
            return;
        }

        await RunAsync(async () =>
        {
            // The read stream allows at most 5,000,000 bytes. A larger file fails, and RunAsync
            // reports the failure.
            await using var stream = e.File.OpenReadStream(5_000_000);
            // The whole file is buffered because ImportFileAsync takes the content as a byte
            // array.
            using var memory = new MemoryStream();
            await stream.CopyToAsync(memory);

            var imported = await Bank.ImportFileAsync(draft, e.File.Name, memory.ToArray());
            _message = T.Format("{0} linjer er indlæst fra {1}.", imported, e.File.Name);
            await ReloadAsync();
        });
    }

    /// <summary>
    ///     Beder banken hente posteringerne i det valgte tidsrum.
    /// </summary>
    private async Task FetchAsync()
    {
        if (_open is not { } draft)
        {
            return;
        }

        await RunAsync(async () =>
        {
            // The dates become offsets at local time. With _fetchTo on the 10th, the upper bound
            // is midnight starting the 11th.
            await Bank.FetchFromBankAsync(draft, new DateTimeOffset(_fetchFrom.Date),
                new DateTimeOffset(_fetchTo.Date.AddDays(1)));
            _message = T["Banken henter posteringerne. Listen opdateres om lidt."];
            _ = WaitForBankAsync(draft);
        });
    }

    private async Task AutoMatchAsync()
    {
        if (_open is not { } draft)
        {
            return;
        }

        await RunAsync(async () =>
        {
            await Bank.AutoMatchAsync(draft.Id, draft.AccountNumber, _days);
            // ReloadAsync runs before the message is built, so Money(_notMatched) shows the total
            // after matching.
            await ReloadAsync();
            _message = T.Format(
                "Afstemt automatisk inden for {0} dage. Ikke afstemt: {1}", _days, Money(_notMatched));
        });
    }

    private async Task MatchAsync()
    {
        await RunAsync(async () =>
        {
            // Only unmatched chosen items are sent; chosen items that are already matched are
            // ignored here.
            await Bank.MatchAsync(
                ChosenOpenLines.Select(it => it.Id).ToList(),
                ChosenOpenCandidates);
            await ReloadAsync();
        });
    }

    private async Task ClearMatchAsync(int lineId)
    {
        await RunAsync(async () =>
        {
            await Bank.ClearMatchAsync(lineId);
            await ReloadAsync();
        });
    }

    private async Task ClearAllAsync()
    {
        if (_open is not { } draft)
        {
            return;
        }

        await RunAsync(async () =>
        {
            await Bank.ClearAllMatchesAsync(draft.Id);
            await ReloadAsync();
        });
    }

    private async Task SaveSettingsAsync()
    {
        if (_settings is not { } settings)
        {
            return;
        }

        await RunAsync(async () =>
        {
            await Bank.SaveSettingsAsync(settings);
            _settings = null;
            _drafts = await Bank.DraftsAsync();
            // Falls back to the saved settings object when the refreshed list has no draft with
            // its id.
            _open = _drafts.FirstOrDefault(it => it.Id == settings.Id) ?? settings;
            _days = _open.ThresholdInDays;
            _targetDraftId = _open.TargetDraftId ?? 0;
            _message = T["Indstillingerne er gemt."];
            await ReloadAsync();
        });
    }

    /// <summary>
    ///     Viser kun de linjer, som banken har fjernet.
    /// </summary>
    private async Task ToggleOnlyRemovedAsync()
    {
        _onlyRemoved = !_onlyRemoved;
        // Passing ReloadAsync to RunAsync reports load failures and sets the busy flag like any
        // other action.
        await RunAsync(ReloadAsync);
    }

    /// <summary>
    ///     Spørger, før en linje slettes. For Aiia hentes det bilag, linjen er bogført som, så det
    ///     kan tilbageføres.
    /// </summary>
    private async Task AskDeleteLineAsync(BankLine line)
    {
        if (_open is not { } draft)
        {
            return;
        }

        await RunAsync(async () =>
        {
            // The appendix lookup only happens for IsAiia drafts; other drafts store null.
            _deleting = (line, draft.IsAiia ? await Bank.CreatedAppendixAsync(line.Id) : null);
        });
    }

    /// <summary>
    ///     Sletter linjen, der blev spurgt om, og tilbagefører først dens bilag, hvis det ønskes.
    /// </summary>
    private async Task DeleteLineAsync(bool reverseFirst)
    {
        // Deconstructs the pending deletion; nothing happens when no deletion was asked for.
        if (_open is not { } draft || _deleting is not (var line, var appendix))
        {
            return;
        }

        // Cleared before the call so the confirmation closes even if the deletion fails.
        _deleting = null;
        await RunAsync(async () =>
        {
            // A reversal that returns an error stops the method, so the line is not deleted and no
            // reload happens.
            if (reverseFirst && appendix is (var buttId, var bilagIdnr))
            {
                var error = await Archive.ReverseAsync(buttId, bilagIdnr);
                if (error is not null)
                {
                    _error = error;
                    return;
                }
            }

            // Linjer, som banken har fjernet, slettes på deres egen måde.
            if (draft.IsAiia)
            {
                await Bank.DeleteRemovedFromBankAsync(line.Id);
            }
            else
            {
                await Bank.DeleteLineAsync(line.Id);
            }

            await ReloadAsync();

            // Saldoen ændres med linjen.
            await LoadBalanceAsync();
        });
    }

    /// <summary>
    ///     Viser eller skjuler de afstemte posteringer.
    /// </summary>
    private async Task ToggleMatchedAsync()
    {
        _showMatched = !_showMatched;

        // Filteret på afstemt hører kun til, når de afstemte vises.
        _lineFilter.Matched = null;
        _candidateFilter.Matched = null;
        await RunAsync(ReloadAsync);
    }

    /// <summary>
    ///     De ikke afstemte bankposteringer lægges i en kladde i Sapera, hvor de får modkonto og bogføres.
    /// </summary>
    private async Task ProcessAsync()
    {
        if (_open is not { } draft)
        {
            return;
        }

        await RunAsync(async () =>
        {
            // A returned error string goes to _error. The reload and balance refresh still run
            // either way.
            var error = await Bank.ProcessAsync(draft.Id, _targetDraftId, draft.AccountNumber);
            if (error is not null)
            {
                _error = error;
            }
            else
            {
                _message = T.Format(
                    "De ikke afstemte linjer ligger nu i {0}. Giv dem modkonto og bogfør dem der.",
                    _postingDrafts.FirstOrDefault(it => it.Id == _targetDraftId)?.Name ?? "");
            }

            await ReloadAsync();

            // Saldoen ændres med det bogførte.
            await LoadBalanceAsync();
        });
    }

    private async Task DeleteAsync()
    {
        if (_open is not { } draft)
        {
            return;
        }

        // The confirmation closes before the delete runs, whether or not the delete succeeds.
        _confirmDelete = false;
        await RunAsync(async () =>
        {
            await Bank.DeleteDraftAsync(draft.Id);
            _open = null;
            await LoadDraftsAsync();
        });
    }

    private static void Toggle<TKey>(HashSet<TKey> chosen, TKey key)
    {
        // Remove returns false when the key is absent, so one call either adds or removes it.
        if (!chosen.Remove(key))
        {
            chosen.Add(key);
        }
    }

    /// <summary>
    /// Every user action runs through here. It clears the previous error and leaves any failure as
    /// text in _error.
    /// </summary>
    private async Task RunAsync(Func<Task> action)
    {
        _busy = true;
        _error = null;
        try
        {
            await action();
        }
        catch (Exception failure) when (failure is not OutOfMemoryException)
        {
            _error = Errors.Report(failure, nameof(RunAsync));
        }
        finally
        {
            _busy = false;
        }
    }

    /// <summary>
    /// Two decimals in Danish format, so 1234.5 becomes "1.234,50".
    /// </summary>
    private static string Money(decimal value) => value.ToString("N2", Danish);
}
