/*
 * Lists overdue bookkeeping entries from the Reminders service in a checkable grid, runs a
 * reminder batch on the ticked rows after a confirmation step, settles entries for one debtor or
 * for all, and shows earlier reminders with a PDF letter preview, email sending and appendix
 * lookup. All screen state lives in private fields. _ticked is filled by the grid's
 * OnCheckedChanged callback and feeds Chosen and TickedDebtors, which enable the buttons. The
 * _interest and _history flags pick one of three tabs. The load, run, letter, settle-all and email
 * handlers set _busy, clear the error, and map OfflineException to a fixed offline text while
 * other exceptions go through UiErrors. They then clear _busy in finally.
 */
using System.Globalization;
using Qualara.PointOfSale.OfflinePos.App.Components.Grid;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using ExhaustiveMatching;
using Microsoft.AspNetCore.Components;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Qualara.Reports.Web.ServiceClients;
using Qualara.Accounting.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.App.Components;
using System.Threading.Tasks;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Qualara.PointOfSale.OfflinePos.App.Bookkeeping;

/// <summary>Rykkerkørsel (D2): forfaldne poster med næste rykkerdato, Sapera laver rykkerne.</summary>
public class RemindersPage : ComponentBase {
    /// <summary>
    /// IsOnline disables the actions that need a connection: single-debtor settlement, the
    /// settle-all menu and the reminder run.
    /// </summary>
    [Inject] RegisterAccess Access { get; set; } = null!;
    [Inject] ReportPrints Reports { get; set; } = null!;
    /// <summary>
    /// The single source for due rows, reminder runs, settlements, history and emailing; every call
    /// can throw OfflineException when the service is out of reach.
    /// </summary>
    [Inject] Reminders ReminderList { get; set; } = null!;
    [Inject] UiErrors Errors { get; set; } = null!;
    /// <summary>
    /// The indexer translates a Danish key text, and Format fills {0}-style placeholders in a
    /// translated key.
    /// </summary>
    [Inject] Texts T { get; set; } = null!;

    /// <summary>
    /// Null means the first load has not finished, and the render then shows the loading text
    /// instead of the grid; after a failed first load it becomes an empty list so the grid still
    /// appears.
    /// </summary>
    private IReadOnlyList<DueReminder>? _rows;
    /// <summary>
    /// Reminders made by the last successful run; it survives later reloads and is replaced only
    /// when a run returns no failure text.
    /// </summary>
    private IReadOnlyList<PerformedReminder>? _performed;
    /// <summary>
    /// True while a service call is in flight; render reads it to disable the buttons that would
    /// start another call.
    /// </summary>
    private bool _busy;
    /// <summary>
    /// Set by the run button to show the confirmation panel; cleared by Annullér or at the start of
    /// RunAsync.
    /// </summary>
    private bool _confirm;
    private string? _error;
    private string? _message;
    /// <summary>
    /// A base64 PDF data URL shown in an iframe; both the reminders tab and the history tab render
    /// it.
    /// </summary>
    private string? _preview;

    /// <summary>
    /// Used for amount text with "N2", so 1234.5 shows as "1.234,50".
    /// </summary>
    private static readonly CultureInfo Danish = CultureInfo.GetCultureInfo("da-DK");
    /// <summary>
    /// Replaced as a whole by the grid callback and never edited in place; it starts empty so
    /// Chosen and TickedDebtors work before any row is checked.
    /// </summary>
    private IReadOnlyList<DueReminder> _ticked = Array.Empty<DueReminder>();
    /// <summary>
    /// Filled in OnInitializedAsync rather than here because the captions need the injected Texts.
    /// </summary>
    private IReadOnlyList<GridColumn<DueReminder>> _columns = Array.Empty<GridColumn<DueReminder>>();

    /// <summary>
    /// Builds the column set first and only then awaits the first load, so the render that happens
    /// during the await already has columns while _rows is still null.
    /// </summary>
    protected override async Task OnInitializedAsync() {
        _columns =
            [
                new GridColumn<DueReminder> {
                    // Each column that declares a Filter kind also supplies the matching typed
                    // accessor: Date for DateRange, Number for NumberRange and Flag for YesNo.
                    Key = "NextReminderDate",
                    Caption = T["Næste rykker dato"],
                    Filter = GridFilterKind.DateRange,
                    Text = it => Day(it.NextReminderDate),
                    Date = it => it.NextReminderDate
                },
                new GridColumn<DueReminder> {
                    Key = "ActorId",
                    Caption = T["Debitor"],
                    Filter = GridFilterKind.Options,
                    Text = it => it.Debtor
                },
                new GridColumn<DueReminder> {
                    Key = "AppendixNumber",
                    Caption = T["Bilag"],
                    Text = it => it.AppendixNumber.ToString(CultureInfo.InvariantCulture)
                },
                new GridColumn<DueReminder> {
                    Key = "InvoiceIdentifier",
                    Caption = T["Faktura"],
                    Text = it => it.Invoice ?? "",
                    InitiallyHidden = true
                },
                new GridColumn<DueReminder> {
                    Key = "RemainingAmount",
                    Caption = T["Restbeløb"],
                    Filter = GridFilterKind.NumberRange,
                    Text = it => it.Remaining.ToString("N2", Danish),
                    Number = it => it.Remaining,
                    Sum = true
                },
                new GridColumn<DueReminder> {
                    Key = "CurrentReminderKind",
                    Caption = T["Rykkerstatus"],
                    Filter = GridFilterKind.Options,
                    Text = it => StateName(it.State),
                    Options = Enum.GetValues<EntriesCurrentReminderKind>().Select(StateName).ToList()
                },
                new GridColumn<DueReminder> {
                    Key = "HasLaterUnsettledPayment",
                    Caption = T["Har uudlignet betaling"],
                    Filter = GridFilterKind.YesNo,
                    Text = it => it.HasLaterUnsettledPayment ? T["Ja"] : "",
                    Flag = it => it.HasLaterUnsettledPayment
                },
                new GridColumn<DueReminder> {
                    Key = "FinancialDate",
                    Caption = T["Dato"],
                    Filter = GridFilterKind.DateRange,
                    Text = it => Day(it.FinancialDate),
                    Date = it => it.FinancialDate
                },
                new GridColumn<DueReminder> {
                    Key = "InitialDueDate",
                    Caption = T["Forfaldsdato"],
                    Filter = GridFilterKind.DateRange,
                    Text = it => Day(it.InitialDueDate),
                    Date = it => it.InitialDueDate
                },
                new GridColumn<DueReminder> {
                    Key = "Amount",
                    Caption = T["Beløb"],
                    Filter = GridFilterKind.NumberRange,
                    Text = it => it.Amount.ToString("N2", Danish),
                    Number = it => it.Amount
                }
            ];
        // Any failure here is caught inside LoadAsync, so initialization itself never throws on a
        // service error.
        await LoadAsync();
    }

    /// <summary>
    /// Keeps only ticked rows that CanRemind. For example, 5 ticked with 2 not remindable gives 3,
    /// and the confirmation panel then reports 2 as skipped. It builds a new list on every call,
    /// and render calls it several times.
    /// </summary>
    private IReadOnlyList<DueReminder> Chosen() => _ticked.Where(it => it.CanRemind).ToList();

    /// <summary>
    /// Refreshes the due list and is shared by initial load, the F5 refresh button, settle-all and
    /// the settlement dialog close.
    /// </summary>
    private async Task LoadAsync() {
        _busy = true;
        _error = null;
        try {
            // _rows is assigned only on success, so a failed refresh keeps the rows already shown.
            _rows = await ReminderList.DueAsync();
        } catch (Exception e) when (e is not OutOfMemoryException) {
            // Only a first load that fails falls back to an empty list; an earlier result is left
            // in place.
            _rows ??= Array.Empty<DueReminder>();
            // The offline case gets a fixed text. Other errors are passed to UiErrors.Report with
            // the method name, and the string it returns is shown.
            _error = e is OfflineException ? T["Sapera kan ikke nås lige nu."] : Errors.Report(e, nameof(LoadAsync));
        } finally {
            _busy = false;
        }
    }

    /// <summary>
    /// Reads the chosen rows before anything else changes, so the ids sent are the ones counted in
    /// the confirmation text.
    /// </summary>
    private async Task RunAsync() {
        var chosen = Chosen();
        _busy = true;
        _error = null;
        _message = null;
        // Hides the confirmation panel straight away, so the yes button cannot be pressed twice
        // while the call runs.
        _confirm = false;
        try {
            // The service returns the created reminders plus an optional failure text; made is
            // only used when that text is null.
            var (made, failed) = await ReminderList.PerformAsync(chosen.Select(it => it.Id).ToList());
            // On a reported failure _performed keeps its previous contents and no count message is
            // shown.
            if (failed != null) _error = failed;
            else {
                _performed = made;
                _message = T.Format("{0} rykkere er lavet i Sapera.", made.Count);
            }
            // The due list is reloaded whether or not the run reported a failure, because
            // processed rows change state. If this reload throws, the catch below keeps the old
            // rows.
            _rows = await ReminderList.DueAsync();
        } catch (Exception e) when (e is not OutOfMemoryException) {
            _error = e is OfflineException ? T["Sapera kan ikke nås lige nu."] : Errors.Report(e, nameof(RunAsync));
        } finally {
            _busy = false;
        }
    }

    /// <summary>
    /// Renders the reminder letter through the reporting service and turns it into an inline
    /// preview; it is reachable from both the just-performed list and the history list.
    /// </summary>
    private async Task ShowLetterAsync(PerformedReminder reminder) {
        _busy = true;
        _error = null;
        try {
            var designs = await Reports.ReportsForAsync("Accounting.Reminders");
            // With no report design registered under that name, the method shows an error and
            // returns; finally still clears _busy.
            if (designs.Count == 0) {
                _error = T["Sapera har ingen rykkerrapport."];
                return;
            }
            // The first design's Item1 selects the report, and the reminder's Id is passed as the
            // integer "selectedEntityId" argument so the letter is rendered for that reminder.
            var document = await Reports.RenderAsync(designs[0].Item1, T.Format("Rykker {0}", reminder.Debtor),
                [new ReportArgument("selectedEntityId", ReportParameterKind.Integer, reminder.Id)]);
            // Prefixing the base64 PDF with a data URL header lets the iframe show it without a
            // separate download.
            _preview = "data:application/pdf;base64," + Convert.ToBase64String(document.Pdf);
        } catch (Exception e) when (e is not OutOfMemoryException) {
            _error = e is OfflineException ? T["Sapera kan ikke nås lige nu."]
                : Errors.Report(e, nameof(ShowLetterAsync));
        } finally {
            _busy = false;
        }
    }

    /// <summary>
    /// Runs an automatic settlement over all debtors in the mode picked from the settle-all menu,
    /// then reloads the due list.
    /// </summary>
    private async Task SettleAllAsync(DueEntriesAutomaticSettlementMode mode) {
        _busy = true;
        _error = null;
        _message = null;
        try {
            var failed = await ReminderList.SettleAllAsync(mode);
            // The service returns the debtors it could not settle; for example, a list of "A" and
            // "B" shows "…: A; B", and an empty list shows the success text.
            if (failed.Count > 0)
                _error = T.Format("Disse debitorer blev ikke udlignet: {0}", string.Join("; ", failed));
            else
                _message = T["Posteringerne er udlignet."];
        } catch (Exception e) when (e is not OutOfMemoryException) {
            _error = e is OfflineException ? T["Sapera kan ikke nås lige nu."]
                : Errors.Report(e, nameof(SettleAllAsync));
        } finally {
            _busy = false;
        }
        // Runs after finally, on success and failure alike. LoadAsync does not touch _message, so
        // the success text stays visible after the reload.
        await LoadAsync();
    }

    /// <summary>
    /// Distinct ActorIds of the ticked rows. The single-debtor Udlign button needs exactly one, so
    /// three ticked rows from the same debtor count as 1.
    /// </summary>
    private IReadOnlyList<int> TickedDebtors() => _ticked.Select(it => it.ActorId).Distinct().ToList();

    /// <summary>
    /// The dialog's bool result is ignored. The dialog is always closed and the list reloaded so
    /// that settled entries drop out.
    /// </summary>
    private async Task SettleClosedAsync(bool _) {
        _settleFor = null;
        await LoadAsync(); // udlignede debitorer skal ud af listen
    }

    // "Tidligere rykkere" hentes først når man åbner fanen — historikken kan være stor.
    private bool _history;
    /// <summary>
    /// With _history, picks the tab: both false means the reminders tab. Each tab handler sets the
    /// other flag to false, so they are never both true.
    /// </summary>
    private bool _interest;
    /// <summary>
    /// Appendix number opened from a history row; a non-null value renders AppendixDialog until its
    /// OnClose resets it.
    /// </summary>
    private int? _appendixNo;
    /// <summary>
    /// Null while history is being fetched, which shows the loading text; an empty list shows the
    /// empty-history text.
    /// </summary>
    private IReadOnlyList<PerformedReminder>? _earlier;
    /// <summary>
    /// Ids of reminders emailed while this component lives. It disables their email buttons and
    /// shows "Sendt", and it is shared by the performed list and the history list.
    /// </summary>
    private readonly HashSet<int> _emailed = new();
    /// <summary>
    /// The row whose debtor the settlement dialog is open for. It is rendered outside the tab
    /// branches, so the dialog stays open whichever tab is active.
    /// </summary>
    private DueReminder? _settleFor;
    /// <summary>
    /// Toggled by the settle-all button, and closed by the backdrop or by any click inside the
    /// menu.
    /// </summary>
    private bool _settleMenu;        // den udvidede Udlign alle-menu (intern/åben post/saldo)

    /// <summary>
    /// Re-fetches history on every click of its tab. It clears _earlier, the status texts and the
    /// preview first, so stale content is not shown while loading. It does not set _busy, so other
    /// buttons stay enabled meanwhile.
    /// </summary>
    private async Task ShowHistoryAsync() {
        _history = true;
        _interest = false;
        _earlier = null;
        _error = null;
        _message = null;
        _preview = null;
        try {
            _earlier = await ReminderList.HistoryAsync();
        } catch (Exception e) when (e is not OutOfMemoryException) {
            // A failed fetch becomes an empty list, so the page leaves the loading state and shows
            // the error above the empty-history text.
            _earlier = Array.Empty<PerformedReminder>();
            _error = e is OfflineException ? T["Sapera kan ikke nås lige nu."] : Errors.Report(e, nameof(ShowHistoryAsync));
        }
    }

    /// <summary>
    /// Sends the reminder by email and reports the address the service used.
    /// </summary>
    private async Task EmailAsync(PerformedReminder reminder) {
        _busy = true;
        _error = null;
        _message = null;
        try {
            var address = await ReminderList.EmailAsync(reminder);
            // The id is recorded only after the service call returns, so a failed send leaves the
            // button enabled for another try.
            _emailed.Add(reminder.Id);
            _message = T.Format("Rykkeren til {0} er sendt til {1}.", reminder.Debtor, address);
        } catch (Exception e) when (e is not OutOfMemoryException) {
            _error = e is OfflineException ? T["Sapera kan ikke nås lige nu."] : Errors.Report(e, nameof(EmailAsync));
        } finally {
            _busy = false;
        }
    }

    /// <summary>
    /// Maps each reminder status to its Danish key before translation. It feeds both the cell text
    /// and the filter Options list, so the two always match. A value outside the enum, such as a
    /// cast integer, throws through ExhaustiveMatch.Failed.
    /// </summary>
    private string StateName(EntriesCurrentReminderKind state) => T[state switch {
        EntriesCurrentReminderKind.NoReminder => "Ingen rykker",
        EntriesCurrentReminderKind.PendingReminder1 => "Afventer 1. rykker",
        EntriesCurrentReminderKind.Reminder1 => "1. rykker sendt",
        EntriesCurrentReminderKind.PendingReminder2 => "Afventer 2. rykker",
        EntriesCurrentReminderKind.Reminder2 => "2. rykker sendt",
        EntriesCurrentReminderKind.PendingReminder3 => "Afventer 3. rykker",
        EntriesCurrentReminderKind.Reminder3 => "3. rykker sendt",
        EntriesCurrentReminderKind.AllRemindersSent => "Alle rykkere sendt",
        _ => throw ExhaustiveMatch.Failed(state)
    }];

    /// <summary>
    /// Same pattern for the level of a performed reminder, used as the suffix in the performed and
    /// history rows.
    /// </summary>
    private string KindName(DebtorReminderKind kind) => T[kind switch {
        DebtorReminderKind.Reminder1 => "1. rykker",
        DebtorReminderKind.Reminder2 => "2. rykker",
        DebtorReminderKind.Reminder3 => "3. rykker",
        _ => throw ExhaustiveMatch.Failed(kind)
    }];

    /// <summary>
    /// A null date gives an empty cell. Otherwise the offset is converted to the machine's local
    /// time and written as day-month-four-digit-year with hyphens.
    /// </summary>
    private static string Day(DateTimeOffset? date) =>
        date?.ToLocalTime().ToString("dd-MM-yyyy", CultureInfo.InvariantCulture) ?? "";

    /// <summary>
    /// Builds the markup by hand. Sequence numbers are fixed literals per call site so the renderer
    /// can diff successive renders, and loops reuse the same numbers for every item.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder) {
        builder.OpenElement(0, "section");
        builder.AddAttribute(1, "class", "pos-page ledger-page reminders-page");

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "pos-page-head");
        builder.OpenElement(4, "h2");
        builder.AddContent(5, T["Rykkere"]);
        builder.OpenComponent<HelpLink>(6);
        builder.AddComponentParameter(7, "Tag", "ScreenReminderOperationList");
        builder.CloseComponent();
        builder.CloseElement();
        // The header action buttons appear only on the reminders tab.
        if (!_interest && !_history) {
            builder.OpenElement(8, "button");
            builder.AddAttribute(9, "class", "pos-secondary pos-icon-button");
            builder.AddAttribute(10, "data-hotkey", "F5");
            builder.AddAttribute(11, "title", T["Opdatér"]);
            builder.AddAttribute(12, "disabled", _busy);
            builder.AddAttribute(13, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, LoadAsync));
            builder.OpenComponent<Icon>(14);
            builder.AddComponentParameter(15, "Name", "refresh");
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(16, "button");
            builder.AddAttribute(17, "class", "pos-secondary reminders-settle");
            // Enabled only when idle, online and exactly one debtor is ticked; the tooltip
            // explains this only when more than one is ticked.
            builder.AddAttribute(18, "disabled", _busy || !Access.IsOnline || TickedDebtors().Count != 1);
            builder.AddAttribute(19, "title", TickedDebtors().Count > 1 ? T["Vælg posteringer for én debitor"] : null);
            builder.AddAttribute(20, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this,
                () => _settleFor = _ticked.FirstOrDefault()));
            builder.AddContent(21, T["Udlign"]);
            builder.CloseElement();
            builder.AddMarkupContent(22, "\n\t\t");

            builder.OpenElement(23, "span");
            builder.AddAttribute(24, "class", "ord-more");
            builder.OpenElement(25, "button");
            builder.AddAttribute(26, "class", "pos-secondary ord-more-button reminders-settle-all");
            builder.AddAttribute(27, "disabled", _busy || !Access.IsOnline);
            builder.AddAttribute(28, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this,
                () => _settleMenu = !_settleMenu));
            builder.AddContent(29, T["Udlign alle …"]);
            builder.CloseElement();
            // The menu item buttons sit inside the nav, so a click runs the item's handler and
            // then bubbles to the nav's handler, which closes the menu.
            if (_settleMenu) {
                builder.OpenElement(30, "div");
                builder.AddAttribute(31, "class", "pos-menu-backdrop pos-more-backdrop");
                builder.AddAttribute(32, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _settleMenu = false));
                builder.CloseElement();
                builder.AddMarkupContent(33, "\n\t\t\t\t");
                builder.OpenElement(34, "nav");
                builder.AddAttribute(35, "class", "pos-more-menu ord-more-menu");
                builder.AddAttribute(36, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _settleMenu = false));
                builder.OpenElement(37, "button");
                builder.AddAttribute(38, "class", "reminders-settle-internal");
                builder.AddAttribute(39, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this,
                    () => SettleAllAsync(DueEntriesAutomaticSettlementMode.AppendixInternal)));
                builder.AddContent(40, T["Udfør intern udligning"]);
                builder.CloseElement();
                builder.AddMarkupContent(41, "\n\t\t\t\t\t");
                builder.OpenElement(42, "button");
                builder.AddAttribute(43, "class", "reminders-settle-open");
                builder.AddAttribute(44, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this,
                    () => SettleAllAsync(DueEntriesAutomaticSettlementMode.OpenPost)));
                builder.AddContent(45, T["Udlign alle automatisk (åben post)"]);
                builder.CloseElement();
                builder.AddMarkupContent(46, "\n\t\t\t\t\t");
                builder.OpenElement(47, "button");
                builder.AddAttribute(48, "class", "reminders-settle-full");
                builder.AddAttribute(49, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this,
                    () => SettleAllAsync(DueEntriesAutomaticSettlementMode.Saldo)));
                builder.AddContent(50, T["Udlign alle (saldo metode)"]);
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.AddMarkupContent(51, "\n\t\t");

            builder.OpenElement(52, "button");
            builder.AddAttribute(53, "class", "pos-primary reminders-run");
            // Disabled when no ticked row is remindable, and the label shows Chosen().Count rather
            // than the number ticked.
            builder.AddAttribute(54, "disabled", _busy || !Access.IsOnline || Chosen().Count == 0);
            builder.AddAttribute(55, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _confirm = true));
            // The tooltip appears only offline; online it is null and the attribute is left out.
            builder.AddAttribute(56, "title", Access.IsOnline ? null : T["Kræver forbindelse"]);
            builder.AddContent(57, T.Format("Kør rykkerkørsel ({0})", Chosen().Count));
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.AddMarkupContent(58, "\n\t");

        builder.OpenElement(59, "div");
        builder.AddAttribute(60, "class", "pos-edit-tabs reminders-tabs");
        builder.OpenElement(61, "button");
        // This tab is marked active exactly when neither _interest nor _history is set.
        builder.AddAttribute(62, "class", "pos-edit-tab " + (_interest || _history ? "" : "pos-edit-tab-on") + " reminders-tab");
        builder.AddAttribute(63, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => {
            _interest = false;
            _history = false;
        }));
        builder.AddContent(64, T["Rykkere"]);
        builder.CloseElement();
        builder.AddMarkupContent(65, "\n\t\t");
        builder.OpenElement(66, "button");
        builder.AddAttribute(67, "class", "pos-edit-tab " + (_history ? "pos-edit-tab-on" : "") + " reminders-history-tab");
        // Clicking the history tab while it is already active fetches the history again.
        builder.AddAttribute(68, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ShowHistoryAsync));
        builder.AddContent(69, T["Tidligere rykkere"]);
        builder.CloseElement();
        builder.AddMarkupContent(70, "\n\t\t");
        builder.OpenElement(71, "button");
        builder.AddAttribute(72, "class", "pos-edit-tab " + (_interest ? "pos-edit-tab-on" : "") + " interest-tab");
        builder.AddAttribute(73, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => {
            _interest = true;
            _history = false;
        }));
        builder.AddContent(74, T["Renter"]);
        builder.CloseElement();
        builder.CloseElement();

        // The interest tab is a self-contained panel with no parameters; none of this page's
        // status texts are shown there.
        if (_interest) {
            builder.OpenComponent<InterestPanel>(75);
            builder.CloseComponent();
        } else if (_history) {
            // The history branch repeats the error, message and preview blocks because the three
            // tab branches exclude each other.
            if (_error != null) {
                builder.OpenElement(76, "p");
                builder.AddAttribute(77, "class", "pos-error");
                builder.AddContent(78, _error);
                builder.CloseElement();
            }
            if (_message != null) {
                builder.OpenElement(79, "p");
                builder.AddAttribute(80, "class", "pos-hint");
                builder.AddContent(81, _message);
                builder.CloseElement();
            }
            if (_preview != null) {
                builder.OpenElement(82, "div");
                builder.AddAttribute(83, "class", "pos-card-section");
                builder.OpenElement(84, "button");
                builder.AddAttribute(85, "class", "pos-link");
                builder.AddAttribute(86, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _preview = null));
                builder.AddContent(87, T["Luk"]);
                builder.CloseElement();
                builder.AddMarkupContent(88, "\n\t\t\t\t");
                builder.OpenElement(89, "iframe");
                builder.AddAttribute(90, "class", "pos-pdf-preview");
                builder.AddAttribute(91, "src", _preview);
                builder.AddAttribute(92, "title", T["Rykker"]);
                builder.CloseElement();
                builder.CloseElement();
            }
            // Three states: loading while null, an empty notice for no items, otherwise one row
            // per reminder.
            if (_earlier == null) {
                builder.OpenElement(93, "p");
                builder.AddAttribute(94, "class", "pos-muted");
                builder.AddContent(95, T["Henter …"]);
                builder.CloseElement();
            } else if (_earlier.Count == 0) {
                builder.OpenElement(96, "p");
                builder.AddAttribute(97, "class", "pos-muted reminders-history-empty");
                builder.AddContent(98, T["Butikken har ikke lavet nogen rykkere endnu."]);
                builder.CloseElement();
            } else {
                builder.OpenElement(99, "div");
                builder.AddAttribute(100, "class", "pos-card-section reminders-history");
                foreach (var reminder in _earlier) {
                    builder.OpenElement(101, "div");
                    builder.AddAttribute(102, "class", "pos-sum-row reminders-history-row");
                    builder.OpenElement(103, "span");
                    builder.AddContent(104, Day(reminder.ExecutedAt));
                    builder.AddMarkupContent(105, " · ");
                    builder.AddContent(106, reminder.Debtor);
                    builder.AddMarkupContent(107, " · ");
                    builder.AddContent(108, T.Format("{0} poster", reminder.Entries));
                    // Kind is optional; the level suffix is added only when it has a value.
                    builder.AddContent(109, reminder.Kind is { } kind ? " · " + KindName(kind) : "");
                    builder.CloseElement();
                    builder.AddMarkupContent(110, "\n\t\t\t\t\t\t");
                    builder.OpenElement(111, "span");
                    builder.OpenElement(112, "button");
                    builder.AddAttribute(113, "class", "pos-link reminders-letter");
                    builder.AddAttribute(114, "disabled", _busy);
                    builder.AddAttribute(115, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ShowLetterAsync(reminder)));
                    builder.AddContent(116, T["Vis rykker"]);
                    builder.CloseElement();
                    builder.AddMarkupContent(117, "\n\t\t\t\t\t\t\t");
                    builder.OpenElement(118, "button");
                    builder.AddAttribute(119, "class", "pos-link reminders-email");
                    builder.AddAttribute(120, "disabled", _busy || _emailed.Contains(reminder.Id));
                    builder.AddAttribute(121, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => EmailAsync(reminder)));
                    builder.AddContent(122, _emailed.Contains(reminder.Id) ? T["Sendt"] : T["Send pr. mail"]);
                    builder.CloseElement();
                    // A null AppendixNumbers is treated as empty. The foreach variable is fresh
                    // per iteration, so each button opens its own appendix number.
                    foreach (var appendixNo in reminder.AppendixNumbers ?? Array.Empty<int>()) {
                        builder.OpenElement(123, "button");
                        builder.AddAttribute(124, "class", "pos-link reminders-appendix");
                        builder.AddAttribute(125, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _appendixNo = appendixNo));
                        builder.AddContent(126, T.Format("Bilag {0}", appendixNo));
                        builder.CloseElement();
                    }
                    builder.CloseElement();
                    builder.CloseElement();
                }
                builder.CloseElement();
            }
            // The appendix dialog is rendered only inside the history branch, so switching tabs
            // removes it without clearing _appendixNo.
            if (_appendixNo is int shown) {
                builder.OpenComponent<AppendixDialog>(127);
                builder.AddComponentParameter(128, "AppendixNo", shown);
                builder.AddComponentParameter(129, "OnClose", EventCallback.Factory.Create(this, () => _appendixNo = null));
                builder.CloseComponent();
            }
        } else {
            if (_error != null) {
                builder.OpenElement(130, "p");
                builder.AddAttribute(131, "class", "pos-error");
                builder.AddContent(132, _error);
                builder.CloseElement();
            }
            if (_message != null) {
                builder.OpenElement(133, "p");
                builder.AddAttribute(134, "class", "pos-hint");
                builder.AddContent(135, _message);
                builder.CloseElement();
            }
            // The confirmation panel counts only remindable rows, matching the ids RunAsync will
            // send.
            if (_confirm) {
                builder.OpenElement(136, "div");
                builder.AddAttribute(137, "class", "pos-card-section reminders-confirm");
                builder.OpenElement(138, "span");
                builder.AddContent(139, T.Format("Kør rykkerkørsel for {0} poster? Sapera bogfører rykkergebyrerne i butikkens rykkerkladde.", Chosen().Count));
                builder.CloseElement();
                // Shown when some ticked rows are not remindable; for example, 5 ticked and 3
                // chosen reports 2 skipped.
                if (_ticked.Count > Chosen().Count) {
                    builder.OpenElement(140, "span");
                    builder.AddAttribute(141, "class", "pos-muted");
                    builder.AddContent(142, T.Format("{0} af de valgte afventer ikke en rykker (eller har en uudlignet betaling) og springes over.", _ticked.Count - Chosen().Count));
                    builder.CloseElement();
                }
                builder.OpenElement(143, "div");
                builder.AddAttribute(144, "class", "pos-actions");
                builder.OpenElement(145, "button");
                builder.AddAttribute(146, "class", "pos-secondary");
                builder.AddAttribute(147, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _confirm = false));
                builder.AddContent(148, T["Annullér"]);
                builder.CloseElement();
                builder.AddMarkupContent(149, "\n\t\t\t\t");
                builder.OpenElement(150, "button");
                builder.AddAttribute(151, "class", "pos-primary reminders-run-yes");
                builder.AddAttribute(152, "disabled", _busy);
                // Nothing is sent until this button is pressed; it runs RunAsync, which clears
                // _confirm first.
                builder.AddAttribute(153, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, RunAsync));
                builder.AddContent(154, T["Kør rykkerkørsel"]);
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
            // The result list of the last successful run, shown above the grid until a later run
            // replaces it.
            if (_performed is { Count: > 0 } performed) {
                builder.OpenElement(155, "div");
                builder.AddAttribute(156, "class", "pos-card-section reminders-performed");
                builder.OpenElement(157, "h4");
                builder.AddContent(158, T["Rykkere lavet"]);
                builder.CloseElement();
                foreach (var reminder in performed) {
                    builder.OpenElement(159, "div");
                    builder.AddAttribute(160, "class", "pos-sum-row reminders-performed-row");
                    builder.OpenElement(161, "span");
                    builder.AddContent(162, reminder.Debtor);
                    builder.AddMarkupContent(163, " · ");
                    builder.AddContent(164, T.Format("{0} poster", reminder.Entries));
                    builder.AddContent(165, reminder.Kind is { } kind ? " · " + KindName(kind) : "");
                    builder.CloseElement();
                    builder.AddMarkupContent(166, "\n\t\t\t\t\t");
                    builder.OpenElement(167, "span");
                    builder.OpenElement(168, "button");
                    builder.AddAttribute(169, "class", "pos-link reminders-letter");
                    builder.AddAttribute(170, "disabled", _busy);
                    builder.AddAttribute(171, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ShowLetterAsync(reminder)));
                    builder.AddContent(172, T["Vis rykker"]);
                    builder.CloseElement();
                    builder.AddMarkupContent(173, "\n\t\t\t\t\t\t");
                    builder.OpenElement(174, "button");
                    builder.AddAttribute(175, "class", "pos-link reminders-email");
                    builder.AddAttribute(176, "disabled", _busy || _emailed.Contains(reminder.Id));
                    builder.AddAttribute(177, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => EmailAsync(reminder)));
                    builder.AddContent(178, _emailed.Contains(reminder.Id) ? T["Sendt"] : T["Send pr. mail"]);
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();
                }
                builder.CloseElement();
            }
            // The preview sits above the grid; its Luk button only clears _preview, so the PDF can
            // be reopened from its row.
            if (_preview != null) {
                builder.OpenElement(179, "div");
                builder.AddAttribute(180, "class", "pos-card-section");
                builder.OpenElement(181, "button");
                builder.AddAttribute(182, "class", "pos-link");
                builder.AddAttribute(183, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _preview = null));
                builder.AddContent(184, T["Luk"]);
                builder.CloseElement();
                builder.AddMarkupContent(185, "\n\t\t\t");
                builder.OpenElement(186, "iframe");
                builder.AddAttribute(187, "class", "pos-pdf-preview");
                builder.AddAttribute(188, "src", _preview);
                builder.AddAttribute(189, "title", T["Rykker"]);
                builder.CloseElement();
                builder.CloseElement();
            }
            // After the first load _rows is never null again, so later reloads keep the grid on
            // screen instead of the loading text.
            if (_rows == null) {
                builder.OpenElement(190, "p");
                builder.AddAttribute(191, "class", "pos-muted");
                builder.AddContent(192, T["Henter …"]);
                builder.CloseElement();
            } else {
                builder.OpenComponent<DataGrid<DueReminder>>(193);
                builder.AddComponentParameter(194, "Name", "DueFinancialEntries");
                builder.AddComponentParameter(195, "Columns", _columns);
                builder.AddComponentParameter(196, "Rows", _rows);
                builder.AddComponentParameter(197, "Checkable", true);
                builder.AddComponentParameter(198, "OnCheckedChanged",
                    EventCallback.Factory.Create<IReadOnlyList<DueReminder>>(this, it => _ticked = it));
                builder.CloseComponent();
            }
        }
        builder.CloseElement();

        // Rendered after the section closes so the settlement dialog is independent of the active
        // tab; SettleClosedAsync clears it and reloads.
        if (_settleFor is { } settleFor) {
            builder.OpenComponent<SettlementDialog>(199);
            builder.AddComponentParameter(200, "ActorId", settleFor.ActorId);
            builder.AddComponentParameter(201, "Name", settleFor.Debtor);
            builder.AddComponentParameter(202, "OnClose", EventCallback.Factory.Create<bool>(this, SettleClosedAsync));
            builder.CloseComponent();
        }
    }
}
