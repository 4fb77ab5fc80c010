using System.Globalization;

using Qualara.Accounting.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

using Microsoft.AspNetCore.Components;

namespace Qualara.PointOfSale.OfflinePos.App.Bookkeeping;

/// <summary>
/// The draft-entry editor itself — a spreadsheet, one row per entry.
/// </summary>
public partial class DraftEntriesEditor : ComponentBase, IAsyncDisposable
{
    private sealed record MailPick(int? AppendixNo);

    private sealed record Renumbering(int AppendixNo, int AppendixId, bool HasBooked, bool Confirmed);

    /// <summary>Keyed rather than re-created per row: Blazor only preserves a cell's focus and caret
    /// across a parent render when the row fragment is stable, and re-sorting the rows must not hand
    /// its selection to another row.</summary>
    private RenderFragment Row(DraftLine line, string key) => __builder =>
    {
        __builder.OpenComponent<DraftEntryRow>(0);
        __builder.AddAttribute(1, "Line", line);
        __builder.AddAttribute(2, "VatCodes", _vatCodes);
        __builder.AddAttribute(3, "Currencies", _currencies);
        __builder.AddAttribute(4, "Focus", _focus);
        __builder.AddAttribute(5, "FocusChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => _focus = __value, _focus));
        __builder.AddAttribute(6, "AccountHits", _accountHits);
        __builder.AddAttribute(7, "OpenEntries", _openEntries);
        __builder.AddAttribute(8, "InboxMails", _inboxMails);
        __builder.AddAttribute(9, "MailId", line.MailId);
        __builder.AddAttribute(10, "MailIdChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, async __value =>
        {
            line.MailId = __value;
            // The mail link is saved as soon as it changes, not on commit.
            await SaveMailLinkAsync(line);
        }, line.MailId));
        __builder.AddAttribute(11, "BookedAppendices", _bookedAppendices);
        __builder.AddAttribute(12, "BookedAmounts", _bookedAmounts);
        __builder.AddAttribute(13, "AppendixRows", _appendices);
        __builder.AddAttribute(14, "DocumentCount", DocumentCountAt(line.AppendixNo));
        __builder.AddAttribute(15, "SetAsIs", EventCallback.Factory.Create(this, () => SetAsIsAsync(line)));
        __builder.AddAttribute(16, "ShowCurrency", _showCurrency);
        __builder.AddAttribute(17, "ShowDocumentCount", _showDocumentCount);
        __builder.AddAttribute(18, "OnCommit", EventCallback.Factory.Create(this, () => SaveAsync(reloadAfter: true)));
        // Switching sides saves without a reload, so the row being edited keeps its state.
        __builder.AddAttribute(19, "OnSidesSwitched", EventCallback.Factory.Create(this, () => SaveAsync(reloadAfter: false)));
        __builder.AddAttribute(20, "OnAppendixRenumbership", EventCallback.Factory.Create(this, () => RenumberAppendicesAsync(Lines)));
        __builder.AddAttribute(21, "OnRowInvalidated", EventCallback.Factory.Create(this, () => StateHasChanged()));
        __builder.AddAttribute(22, "OnPasteBlock", EventCallback.Factory.Create<IReadOnlyList<IReadOnlyList<string>>>(this, rows => ApplyPasteAsync(line, rows)));
        // Focus in a row makes its line the current one, which the header buttons act on.
        __builder.AddAttribute(23, "OnSelect", EventCallback.Factory.Create(this, () => _current = line));
        __builder.AddAttribute(24, "Editor", this);
        // The key is what keeps a cell's focus and selection with the same row when the rows are
        // re-sorted.
        __builder.SetKey(key);
        __builder.CloseComponent();
    };

    [Inject] private UiErrors Errors { get; set; } = null!;
    [Inject] private Texts T { get; set; } = null!;

    private readonly Dictionary<int, int> _documentCounts = [];

    /// <summary>Whole editor save+renumber cycles run one at a time — see <see cref="SaveAsync(bool)"/>.</summary>
    private readonly SemaphoreSlim _saves = new(1, 1);

    private IReadOnlyList<VatCode> _vatCodes = [];
    private IReadOnlyList<LedgerCurrency> _currencies = [];

    private List<DraftLine> _lines = [];
    /// <summary>
    /// The new-entry row starts on today's local date with no time part.
    /// </summary>
    private DraftLine _new = new() { Date = DateTimeOffset.Now.Date };
    private IReadOnlyList<AppendixProblem> _problems = [];
    private IReadOnlyList<LedgerActor> _actorHits = [];

    private readonly Dictionary<int, string> _actorNames = [];

    private readonly Dictionary<int, decimal> _settleAmounts = [];
    private readonly HashSet<int> _settleChosen = [];

    private string _settleFilterAppendix = "";
    private string _settleFilterText = "";
    private string _settleFilterInvoice = "";

    private static readonly CultureInfo Danish = CultureInfo.GetCultureInfo("da-DK");

    /// <summary>
    /// Books the valid appendices, keeps the problems of the invalid ones next to those the booking
    /// reported, shows the outcome and reloads the draft.
    /// </summary>
    private async Task BookAppendicesAsync(IReadOnlyList<int> valid, IReadOnlyList<int> invalid)
    {
        var outcomes = await Books.BookAppendicesAsync(Draft.Id, valid);
        // Problems of the invalid appendices are kept from the earlier check because they were not
        // sent for booking. Problems left from the appendices just booked are replaced by what the
        // booking reports.
        _problems = [.. _problems.Where(it => invalid.Contains(it.AppendixNo)), .. outcomes.Problems];
        // A partial booking still counts as a booking, so it gets the same count message as success.
        if (outcomes.Result is BookDraftEntriesResultCode.Success or BookDraftEntriesResultCode.PartlyBooked)
        {
            _message = T.Format("{0} bilag er bogført; {1} bilag blev ikke bogført.", valid.Count, invalid.Count);
        }
        else
        {
            _error = T["Sapera bogførte ikke kladden. Se bilagene herunder."];
        }
        // Reload before moving focus, so focus lands on the first cell of the reloaded rows.
        await ReloadAsync();
        _focus = FirstCell();
    }

    /// <summary>
    /// Loads the open posts of an actor for settling, less what other draft lines (here or in other
    /// drafts) already plan to settle of them.
    /// </summary>
    private async Task LoadOpenEntriesAsync(int actorId, DraftLine line)
    {
        var open = (await SettlementList.EntriesAsync(actorId, line.Kind, false)).Where(it => it.IsOpen).ToList();
        var here = _lines.Where(it => it.Id.HasValue).Select(it => it.Id!.Value).ToHashSet();
        // Planned settlements from other drafts, plus those on the other lines of this draft.
        // Saved lines of this draft are dropped from the stored plans because their current
        // in-memory settlements are counted instead. The line being edited is left out so its own
        // picks don't shrink what it may choose.
        var planned = (await SettlementList.PlannedOnDraftsAsync(actorId))
            .Where(it => !here.Contains(it.Item1))
            .Select(it => (it.Item2, it.Item3))
            .Concat(_lines.Where(it => !ReferenceEquals(it, line)).SelectMany(it => it.Settlements))
            .GroupBy(it => it.Item1)
            .ToDictionary(it => it.Key, it => it.Sum(settlement => Math.Abs(settlement.Item2)));
        _openEntries = open.Select(entry =>
        {
            decimal taken = planned.GetValueOrDefault(entry.Id);
            // Written as a negated comparison, so a taken total of zero leaves the entry exactly
            // as loaded.
            if (!(taken > 0m))
            {
                return entry;
            }
            // Only entries something else plans to settle are rebuilt. The sign of Remaining is
            // kept and its size floors at zero, so a planned amount larger than what is open shows
            // as 0, not as a flipped balance. Example: Remaining -300 with 450 planned gives -1 ×
            // max(0, 300 - 450) = 0, and the entry is flagged as settled by others.
            return entry with
            {
                Remaining = Math.Sign(entry.Remaining) * Math.Max(0m, Math.Abs(entry.Remaining) - taken),
                IsSettledByOthers = Math.Abs(entry.Remaining) <= taken,
            };
        }).ToList();
    }
}
