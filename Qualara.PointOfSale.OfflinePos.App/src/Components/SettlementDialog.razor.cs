/*
 * Shows an account's open entries in a modal table. The user can pick entries to settle by hand or
 * settle the whole account automatically, and OnClose reports back whether anything changed. On
 * initialization LoadAsync fills _entries through the Settlements service. Row clicks toggle ids
 * in _chosen, and the Chosen projection feeds the sums, the button state and the manual settle
 * call. Both settle paths go through RunAsync, which sets the busy flag, records success and
 * reloads the list so _chosen is trimmed to entries that are still open. Load and settle failures
 * other than out-of-memory become messages shown in the dialog instead of propagating.
 */
using System.Globalization;
using Qualara.Accounting.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// Settles the open entries of an account: the chosen entries by hand, or the whole account
/// automatically in Sapera. Needs a connection.
/// </summary>
public class SettlementDialog : ComponentBase
{
    [Parameter, EditorRequired] public int ActorId { get; set; }
    [Parameter, EditorRequired] public string Name { get; set; } = "";
    /// <summary>
    /// Kind is passed to loading, pairing and manual settlement; automatic settlement receives only
    /// ActorId.
    /// </summary>
    [Parameter] public EntryKind Kind { get; set; } = EntryKind.Debtor;
    /// <summary>True when anything was settled.</summary>
    [Parameter] public EventCallback<bool> OnClose { get; set; }

    /// <summary>
    /// Decides which rows count as overdue, read through TimeProvider so the current date can be
    /// replaced.
    /// </summary>
    [Inject] private TimeProvider Time { get; set; } = default!;
    [Inject] private RegisterAccess Access { get; set; } = default!;

    /// <summary>
    /// A fixed culture makes dates and amounts format the same whatever the thread culture is, e.g.
    /// 1234.5 with "N2" becomes "1.234,50".
    /// </summary>
    private static readonly CultureInfo Danish = new("da-DK");
    [Inject] private Settlements Settle { get; set; } = default!;
    [Inject] private UiErrors Errors { get; set; } = default!;
    [Inject] private Texts T { get; set; } = default!;

    /// <summary>
    /// Null until the first load finishes, which is what shows the loading text; after a failed
    /// first load it becomes an empty list.
    /// </summary>
    private IReadOnlyList<OpenEntry>? _entries;
    /// <summary>
    /// Ids of entries picked for manual settlement; only open entries get added, and each reload
    /// drops ids that are no longer present and open.
    /// </summary>
    private readonly HashSet<int> _chosen = [];
    /// <summary>
    /// When set, the list is loaded with settled entries included.
    /// </summary>
    private bool _all;
    /// <summary>
    /// True while a settle operation runs; it disables both settle buttons so a second request
    /// cannot start.
    /// </summary>
    private bool _busy;
    /// <summary>
    /// Set after a settle succeeds and handed to OnClose.
    /// </summary>
    private bool _changed;
    /// <summary>
    /// Set when the reported load error contains "AccessDenied"; it suppresses the "no open
    /// entries" text so an empty list is not shown as a settled account.
    /// </summary>
    private bool _denied;
    private string? _error, _message;

    /// <summary>
    /// Recomputed on every access by filtering _entries, in list order, against _chosen, so ids
    /// absent from the current list are ignored; empty while nothing is loaded.
    /// </summary>
    private IReadOnlyList<OpenEntry> Chosen => (_entries ?? []).Where(it => _chosen.Contains(it.Id)).ToList();

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "pos-overlay");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "pos-dialog settle-dialog");
        // Clicks inside the dialog stop propagating, so they never reach the overlay element
        // around it.
        builder.AddEventStopPropagationAttribute(4, "onclick", true);
        builder.OpenElement(5, "h2");
        builder.AddContent(6, T.Format("Udlign · {0}", Name));
        builder.CloseElement();

        // The offline notice appears in addition to any error text, and the same check disables
        // the settle buttons below.
        if (!Access.IsOnline)
        {
            builder.OpenElement(7, "p");
            builder.AddAttribute(8, "class", "pos-error");
            builder.AddContent(9, T["Udligning kræver forbindelse til Sapera."]);
            builder.CloseElement();
        }

        if (_error != null)
        {
            builder.OpenElement(10, "p");
            builder.AddAttribute(11, "class", "pos-error");
            builder.AddContent(12, _error);
            builder.CloseElement();
        }

        if (_message != null)
        {
            builder.OpenElement(13, "p");
            builder.AddAttribute(14, "class", "pos-hint");
            builder.AddContent(15, _message);
            builder.CloseElement();
        }

        // Three states: not loaded yet, loaded with no rows and no access problem, or the table,
        // which also renders with no rows when access was denied.
        if (_entries == null)
        {
            builder.OpenElement(16, "p");
            builder.AddAttribute(17, "class", "pos-muted");
            builder.AddContent(18, T["Henter poster …"]);
            builder.CloseElement();
        }
        else if (_entries.Count == 0 && !_denied)
        {
            builder.OpenElement(19, "p");
            builder.AddAttribute(20, "class", "pos-muted settle-empty");
            builder.AddContent(21, T["Ingen åbne poster — kontoen er udlignet."]);
            builder.CloseElement();
        }
        else
        {
            builder.OpenElement(22, "div");
            builder.AddAttribute(23, "class", "settle-table-wrap");
            builder.OpenElement(24, "table");
            builder.AddAttribute(25, "class", "grid-table settle-table");

            builder.OpenElement(26, "thead");
            builder.OpenElement(27, "tr");
            builder.AddMarkupContent(28, "<th></th>\r\n\t\t\t\t\t\t\t");
            builder.OpenElement(29, "th");
            builder.AddContent(30, T["Dato"]);
            builder.CloseElement();
            builder.AddMarkupContent(31, "\r\n\t\t\t\t\t\t\t");
            builder.OpenElement(32, "th");
            builder.AddContent(33, T["Forfald"]);
            builder.CloseElement();
            builder.AddMarkupContent(34, "\r\n\t\t\t\t\t\t\t");
            builder.OpenElement(35, "th");
            builder.AddContent(36, T["Bilag"]);
            builder.CloseElement();
            builder.AddMarkupContent(37, "\r\n\t\t\t\t\t\t\t");
            builder.OpenElement(38, "th");
            builder.AddContent(39, T["Faktura"]);
            builder.CloseElement();
            builder.AddMarkupContent(40, "\r\n\t\t\t\t\t\t\t");
            builder.OpenElement(41, "th");
            builder.AddContent(42, T["Tekst"]);
            builder.CloseElement();
            builder.AddMarkupContent(43, "\r\n\t\t\t\t\t\t\t");
            builder.OpenElement(44, "th");
            builder.AddAttribute(45, "class", "grid-num");
            builder.AddContent(46, T["Beløb"]);
            builder.CloseElement();
            builder.AddMarkupContent(47, "\r\n\t\t\t\t\t\t\t");
            builder.OpenElement(48, "th");
            builder.AddAttribute(49, "class", "grid-num");
            builder.AddContent(50, T["Rest"]);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(51, "\r\n\t\t\t\t\t");

            builder.OpenElement(52, "tbody");
            foreach (var entry in _entries)
            {
                // A missing due date makes the lifted comparison false, so such rows are never
                // overdue; e.g. due on the 3rd with today the 5th marks an open row, while the
                // same dates on a settled entry do not.
                var overdue = entry.DueDate?.Date < Time.GetLocalNow().Date && entry.IsOpen;
                builder.OpenElement(53, "tr");
                builder.AddAttribute(54, "class",
                    "settle-row " + (_chosen.Contains(entry.Id) ? "grid-row-on" : "") + " " + (overdue ? "settle-overdue" : ""));
                // Clicking anywhere on the row toggles it, the same as the checkbox.
                builder.AddAttribute(55, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Toggle(entry)));

                builder.OpenElement(56, "td");
                builder.OpenElement(57, "input");
                builder.AddAttribute(58, "type", "checkbox");
                builder.AddAttribute(59, "checked", _chosen.Contains(entry.Id));
                // Settled entries appear only when _all is set; their checkbox is disabled and
                // Toggle ignores them as well.
                builder.AddAttribute(60, "disabled", !entry.IsOpen);
                // The checkbox keeps its click from reaching the row; otherwise one click would
                // toggle through onchange and again through the row's onclick, cancelling itself.
                builder.AddEventStopPropagationAttribute(61, "onclick", true);
                builder.AddAttribute(62, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, () => Toggle(entry)));
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(63, "\r\n\t\t\t\t\t\t\t\t");

                builder.OpenElement(64, "td");
                builder.AddContent(65, entry.Date.ToLocalTime().ToString("dd-MM-yyyy", Danish));
                builder.CloseElement();
                builder.AddMarkupContent(66, "\r\n\t\t\t\t\t\t\t\t");

                builder.OpenElement(67, "td");
                builder.AddContent(68, entry.DueDate?.ToLocalTime().ToString("dd-MM-yyyy", Danish) ?? "");
                builder.CloseElement();
                builder.AddMarkupContent(69, "\r\n\t\t\t\t\t\t\t\t");

                builder.OpenElement(70, "td");
                builder.AddContent(71, entry.Appendix);
                builder.CloseElement();
                builder.AddMarkupContent(72, "\r\n\t\t\t\t\t\t\t\t");

                builder.OpenElement(73, "td");
                builder.AddContent(74, entry.Invoice);
                builder.CloseElement();
                builder.AddMarkupContent(75, "\r\n\t\t\t\t\t\t\t\t");

                builder.OpenElement(76, "td");
                builder.AddContent(77, entry.Description);
                builder.CloseElement();
                builder.AddMarkupContent(78, "\r\n\t\t\t\t\t\t\t\t");

                builder.OpenElement(79, "td");
                builder.AddAttribute(80, "class", "grid-num");
                builder.AddContent(81, entry.Amount.ToString("N2", Danish));
                builder.CloseElement();
                builder.AddMarkupContent(82, "\r\n\t\t\t\t\t\t\t\t");

                builder.OpenElement(83, "td");
                builder.AddAttribute(84, "class", "grid-num");
                builder.OpenElement(85, "strong");
                builder.AddContent(86, entry.Remaining.ToString("N2", Danish));
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(87, "\r\n\t\t\t");

            builder.OpenElement(88, "div");
            builder.AddAttribute(89, "class", "settle-sums");
            builder.OpenElement(90, "span");
            // Only open entries count, so showing settled rows does not change the balance.
            builder.AddContent(91, T.Format("Åben saldo {0}", _entries.Where(it => it.IsOpen).Sum(it => it.Remaining).ToString("N2", Danish)));
            builder.CloseElement();
            builder.AddMarkupContent(92, "\r\n\t\t\t\t");
            builder.OpenElement(93, "span");
            // ChosenSum(1) sums positive remainders and ChosenSum(-1) negative ones, and zero
            // remainders fall in neither; e.g. chosen remainders 100, -40 and 0 show "100,00 /
            // -40,00".
            builder.AddContent(94, T.Format("Valgt: {0} / {1}", ChosenSum(1).ToString("N2", Danish), ChosenSum(-1).ToString("N2", Danish)));
            builder.CloseElement();
            builder.CloseElement();
        }

        builder.OpenElement(95, "div");
        builder.AddAttribute(96, "class", "pos-actions");

        builder.OpenElement(97, "label");
        builder.AddAttribute(98, "class", "settle-all");
        builder.OpenElement(99, "input");
        builder.AddAttribute(100, "type", "checkbox");
        builder.AddAttribute(101, "checked", _all);
        // Flips _all and reloads, so the list swaps between open entries only and all entries.
        builder.AddAttribute(102, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, ToggleAllAsync));
        builder.CloseElement();
        builder.AddContent(103, " ");
        builder.AddContent(104, T["Vis også udlignede"]);
        builder.CloseElement();
        builder.AddMarkupContent(105, "\r\n\t\t\t");

        builder.OpenElement(106, "button");
        builder.AddAttribute(107, "class", "pos-secondary");
        builder.AddAttribute(108, "data-hotkey", "Escape");
        builder.AddAttribute(109, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Close));
        builder.AddContent(110, T["Luk"]);
        builder.CloseElement();
        builder.AddMarkupContent(111, "\r\n\t\t\t");

        builder.OpenElement(112, "button");
        builder.AddAttribute(113, "class", "pos-secondary settle-auto");
        // The pattern is true when _entries is null or empty, so automatic settlement needs a
        // loaded, non-empty list as well as a connection and no running operation.
        builder.AddAttribute(114, "disabled", _busy || !Access.IsOnline || _entries is not { Count: > 0 });
        builder.AddAttribute(115, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AutoAsync));
        // A null value makes Blazor leave the title attribute out, so the tooltip appears only
        // when offline.
        builder.AddAttribute(116, "title", Access.IsOnline ? null : T["Kræver forbindelse"]);
        builder.AddContent(117, T["Udlign automatisk"]);
        builder.CloseElement();
        builder.AddMarkupContent(118, "\r\n\t\t\t");

        builder.OpenElement(119, "button");
        builder.AddAttribute(120, "class", "pos-primary settle-chosen");
        // Manual settlement is enabled only when Settlements.Pair returns at least one item for
        // the chosen entries under the current Kind; having entries chosen is not enough on its
        // own.
        builder.AddAttribute(121, "disabled", _busy || !Access.IsOnline || Settlements.Pair(Kind, Chosen).Count == 0);
        builder.AddAttribute(122, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SettleChosenAsync));
        builder.AddAttribute(123, "title", Access.IsOnline ? null : T["Kræver forbindelse"]);
        builder.AddContent(124, T["Udlign valgte"]);
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Loads once on first initialization; nothing here reloads when parameters change afterwards.
    /// </summary>
    protected override Task OnInitializedAsync() => LoadAsync();

    private async Task LoadAsync()
    {
        // Cleared first so a successful reload removes an earlier error; _message is left alone,
        // so a success text from RunAsync survives the reload.
        _error = null;
        try
        {
            _entries = await Settle.EntriesAsync(ActorId, Kind, _all);
            // Keeps only chosen ids that are still in the new list and still open, e.g. after a
            // settlement has closed them.
            _chosen.IntersectWith(_entries.Where(it => it.IsOpen).Select(it => it.Id));
        }
        catch (Exception exception) when (exception is not OutOfMemoryException)
        {
            // Keeps the previous list if there is one, otherwise sets an empty one so the loading
            // text goes away.
            _entries ??= [];
            // The reported text is searched for "AccessDenied" to tell a permissions failure
            // apart, and that flag picks the message below.
            _denied = Errors.Report(exception, nameof(LoadAsync)).Contains("AccessDenied", StringComparison.Ordinal);
            // Offline failures and access denials get fixed texts; any other exception shows the
            // reported text.
            _error = exception switch
            {
                OfflineException => T["Udligning kræver forbindelse til Sapera."],
                _ when _denied => T["Du har ikke adgang til at se posteringer i Sapera (tilladelsen \"Vis finansposter\" på afdelingen)."],
                _ => Errors.Report(exception, nameof(LoadAsync)),
            };
        }
    }

    private void Toggle(OpenEntry entry)
    {
        // Closed entries cannot be chosen, whether clicked through the row or the checkbox.
        if (!entry.IsOpen)
        {
            return;
        }

        // Remove returns false when the id was not chosen, so one call either removes or adds it,
        // flipping the state.
        if (!_chosen.Remove(entry.Id))
        {
            _chosen.Add(entry.Id);
        }
    }

    /// <summary>Balance of the chosen entries by side: the debit sum and the credit sum.</summary>
    private decimal ChosenSum(int sign) => Chosen.Where(it => Math.Sign(it.Remaining) == sign).Sum(it => it.Remaining);

    private async Task ToggleAllAsync()
    {
        _all = !_all;
        await LoadAsync();
    }

    private async Task SettleChosenAsync()
        => await RunAsync(async () =>
        {
            // The value returned for the chosen entries fills the count in the success message.
            var pairs = await Settle.SettleAsync(ActorId, Kind, Chosen);
            // Cleared after success so entries that stay open after the settlement start out
            // unchosen; the reload alone would only drop closed ones.
            _chosen.Clear();
            return T.Format("{0} udligning(er) lavet", pairs);
        });

    private async Task AutoAsync()
        => await RunAsync(async () => await Settle.SettleAutomaticallyAsync(ActorId) is { } text
            ? throw new InvalidOperationException(text)
            : T["Kontoen er udlignet automatisk"]);

    private async Task RunAsync(Func<Task<string>> action)
    {
        // Busy disables the settle buttons while the action is awaited; the finally block resets
        // it even on failure.
        _busy = true;
        // Both texts are cleared so only the outcome of this run is shown.
        _error = null;
        _message = null;
        try
        {
            _message = await action();
            // Set only after the action returns, so a failed settle never reports a change to
            // OnClose.
            _changed = true;
            // The reload shows updated remainders and trims _chosen; LoadAsync handles its own
            // errors, so a failed reload shows the success message and an error together.
            await LoadAsync();
        }
        catch (Exception exception) when (exception is not OutOfMemoryException)
        {
            // The error is shown in the dialog, and _changed keeps its earlier value.
            _error = Errors.Report(exception, nameof(RunAsync));
        }
        finally
        {
            _busy = false;
        }
    }

    /// <summary>
    /// Tells the caller whether any settle during this dialog's lifetime succeeded.
    /// </summary>
    private Task Close() => OnClose.InvokeAsync(_changed);
}
