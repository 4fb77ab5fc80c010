/*
 * Drives a handheld stock-count screen that either lists stock drafts or counts one, depending on
 * whether a draft is open. Drafts come from Counts.DraftsAsync and are only refreshed when the
 * session is online. Opening a draft loads the lines already counted for it on the device. Scans
 * arrive either from the JS scanner module through OnScanned or from the typed form through
 * SubmitAsync, and both go through HandleCodeAsync, which decides between a quantity, a location
 * card, a barcode and a free-text search. Every edit replaces _lines with the list Counts returns,
 * and sending hands the draft to the change journal, which is run at once when online.
 */
using System.Globalization;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.Mobile.Counting;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.JalbeZa.Changes;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Qualara.PointOfSale.OfflinePos.Mobile.Components;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.Mobile.Components;

/// <summary>
/// Optælling på håndterminalen. Vælg en lagerkladde: med forbindelse hentes listen
/// igen, offline vises den senest hentede. Tæl derefter ved at scanne produkter.
/// Et lokationskort (?Z + id) sætter lokationen, og alt der tælles derefter, tælles
/// på den. Kladden sendes straks med forbindelse, ellers når forbindelsen er tilbage.
/// </summary>
public class StockCountPage : ComponentBase, IAsyncDisposable
{
    /// <summary>En kladde givet direkte; så er der ingen liste at vælge imellem.</summary>
    [Parameter] public CountDraft? Draft { get; set; }

    /// <summary>Kaldes ved luk, når kladden er givet direkte, i stedet for at vise listen.</summary>
    [Parameter] public EventCallback OnClose { get; set; }

    /// <summary>
    /// Drafts shown in the list. They are replaced as a whole, together with _fetchedAt, by
    /// LoadDraftsAsync.
    /// </summary>
    private IReadOnlyList<CountDraft> _drafts = [];
    /// <summary>
    /// The open draft. While it is null the page renders the draft list, and scans and line edits
    /// are ignored.
    /// </summary>
    private CountDraft? _draft;
    /// <summary>
    /// Location that new counts are booked on. It starts as Counts.DefaultLocationAsync and is
    /// changed by a ?Z location card. While it is null, CountProduct refuses to count.
    /// </summary>
    private CountLocation? _location;
    /// <summary>
    /// Lines counted for the open draft, always the list last returned by Counts. HandleCodeAsync
    /// and CountProduct treat index 0 as the most recently counted line.
    /// </summary>
    private IReadOnlyList<CountLine> _lines = [];
    /// <summary>
    /// Products matching a code that was not an exact barcode. They are shown as buttons and
    /// cleared on every new code or count.
    /// </summary>
    private IReadOnlyList<MobileProduct> _search = [];
    /// <summary>
    /// Text of the scan field. It is bound through the change event and emptied by SubmitAsync
    /// before the code is handled.
    /// </summary>
    private string _input = "";
    /// <summary>
    /// Feedback line under the scan field. _messageIsError picks its style, and only Error sets
    /// that flag to true.
    /// </summary>
    private string? _message;
    /// <summary>
    /// Whatever Loader.RunAsync returned for the last draft load. The list shows it whenever it is
    /// not null.
    /// </summary>
    private string? _loadError;
    /// <summary>
    /// When the shown drafts were fetched. It is only displayed while offline, as the age of the
    /// list.
    /// </summary>
    private DateTimeOffset? _fetchedAt;
    private bool _messageIsError;
    /// <summary>
    /// True while drafts load. It disables the refresh button and switches the empty-list text to a
    /// loading message.
    /// </summary>
    private bool _busy;

    // Scanner-modulet lytter i siden og kalder OnScanned med stregkoden.
    private IJSObjectReference? _scanner;

    /// <summary>
    /// Handle returned by the scanner module's listen call. DisposeAsync calls its dispose function
    /// to stop listening.
    /// </summary>
    private IJSObjectReference? _listener;
    /// <summary>
    /// Reference passed to JS so the scanner can call OnScanned. It is disposed last in
    /// DisposeAsync.
    /// </summary>
    private DotNetObjectReference<StockCountPage>? _self;
    /// <summary>
    /// Set first in DisposeAsync, so an OnAfterRenderAsync still awaiting the module import does
    /// not start a listener afterwards.
    /// </summary>
    private bool _disposed;

    [Inject] private SafeLoad Loader { get; set; } = null!;
    [Inject] private IJSRuntime Js { get; set; } = null!;
    [Inject] private JournalRunner Runner { get; set; } = null!;
    [Inject] private ChangeJournal Journal { get; set; } = null!;
    [Inject] private SaperaSession Session { get; set; } = null!;
    [Inject] private ProductLookup Products { get; set; } = null!;
    [Inject] private StockCountService Counts { get; set; } = null!;
    [Inject] private UiErrors Errors { get; set; } = null!;
    [Inject] private Texts T { get; set; } = null!;

    /// <summary>
    /// Blazor diffs by sequence number, so each number must stay fixed to its place in the source.
    /// Loops reuse the same numbers for every item.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "mobile-page");
        if (_draft is not { } draft)
        {
            BuildDraftList(builder);
        }
        else
        {
            BuildCounting(builder, draft);
        }
        builder.CloseElement();
    }

    /// <summary>
    /// Renders the toolbar, the offline and error notes, and one card per draft. Each card shows
    /// how many lines are already counted on the device for that draft.
    /// </summary>
    private void BuildDraftList(RenderTreeBuilder builder)
    {
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "mobile-toolbar");
        builder.OpenElement(4, "h2");
        builder.AddContent(5, T["Optælling"]);
        builder.OpenComponent<HelpLink>(6);
        builder.AddComponentParameter(7, "Tag", "ScreenStockDraftList");
        builder.CloseComponent();
        builder.CloseElement();
        builder.AddMarkupContent(8, "\n\t\t\t");
        builder.OpenElement(9, "button");
        builder.AddAttribute(10, "class", "pos-secondary mobile-icon-button");
        builder.AddAttribute(11, "title", T["Opdatér"]);
        builder.AddAttribute(12, "data-hotkey", "F5");
        // Refreshing needs the server, so the button is off while offline and while a load is
        // running, which also prevents overlapping loads.
        builder.AddAttribute(13, "disabled", !Session.IsOnline || _busy);
        builder.AddAttribute(14, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => LoadDraftsAsync(true)));
        builder.OpenComponent<Icon>(15);
        builder.AddComponentParameter(16, "Name", "refresh");
        builder.AddComponentParameter(17, "Size", 20);
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();

        // The age note only appears offline and once a fetch time is known. Online, the list is
        // taken as current.
        if (!Session.IsOnline && _fetchedAt is { } fetched)
        {
            builder.OpenElement(18, "p");
            builder.AddAttribute(19, "class", "mobile-offline-note");
            builder.AddContent(20, T.Format("Offline — viser kladderne som de var {0:dd-MM HH:mm}.", fetched));
            builder.CloseElement();
        }
        if (_loadError is not null)
        {
            builder.OpenElement(21, "p");
            builder.AddAttribute(22, "class", "pos-error");
            builder.AddContent(23, _loadError);
            builder.CloseElement();
        }
        if (_drafts.Count == 0)
        {
            builder.OpenElement(24, "p");
            builder.AddAttribute(25, "class", "pos-empty");
            // The empty text depends on _busy, so a first load reads as loading rather than as a
            // store without drafts.
            builder.AddContent(26, _busy ? T["Henter kladder …"] : T["Ingen lagerkladder i din butik."]);
            builder.CloseElement();
        }
        foreach (CountDraft item in _drafts)
        {
            // Counts.Lines is queried per draft on every render. The suffix below is only shown
            // when at least one line exists.
            int counted = Counts.Lines(item.Id).Count;
            builder.OpenElement(27, "button");
            builder.AddAttribute(28, "class", "mobile-card");
            builder.AddAttribute(29, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Open(item)));
            builder.OpenElement(30, "div");
            builder.AddAttribute(31, "class", "mobile-card-head");
            builder.OpenElement(32, "strong");
            builder.AddContent(33, item.Name);
            builder.CloseElement();
            builder.AddMarkupContent(34, "\n\t\t\t\t\t");
            builder.OpenComponent<StatusChip>(35);
            builder.AddComponentParameter(36, "Text", KindName(item.Kind));
            builder.AddComponentParameter(37, "Tone", KindTone(item.Kind));
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(38, "\n\t\t\t\t");
            builder.OpenElement(39, "small");
            builder.AddContent(40, item.EntriesCount);
            builder.AddContent(41, " linjer i Sapera");
            builder.AddContent(42, counted > 0 ? T.Format(" · {0} talt på enheden", counted) : "");
            builder.CloseElement();
            builder.CloseElement();
        }
    }

    /// <summary>
    /// Renders the counting view: toolbar, an optional hint, location and catalog status, the scan
    /// form, search hits, counted lines, and the draft's latest journal entries.
    /// </summary>
    private void BuildCounting(RenderTreeBuilder builder, CountDraft draft)
    {
        builder.OpenElement(43, "div");
        builder.AddAttribute(44, "class", "mobile-toolbar");
        builder.OpenElement(45, "h2");
        builder.AddContent(46, draft.Name);
        builder.CloseElement();
        builder.AddMarkupContent(47, "\n\t\t\t");
        builder.OpenElement(48, "button");
        builder.AddAttribute(49, "class", "pos-secondary");
        builder.AddAttribute(50, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Close));
        builder.AddContent(51, T["Andre kladder"]);
        builder.CloseElement();
        builder.AddMarkupContent(52, "\n\t\t\t");
        builder.OpenElement(53, "button");
        builder.AddAttribute(54, "class", "pos-primary");
        // Sending with no counted lines is blocked. The label shows how many lines would go, e.g.
        // "Send (3)".
        builder.AddAttribute(55, "disabled", _lines.Count == 0);
        builder.AddAttribute(56, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SendAsync));
        builder.AddContent(57, "Send (");
        builder.AddContent(58, _lines.Count);
        builder.AddContent(59, ")");
        builder.CloseElement();
        builder.CloseElement();

        if (draft.Kind == StockDraftKind.StockAdjustment)
        {
            builder.OpenElement(60, "p");
            builder.AddAttribute(61, "class", "pos-hint count-regulation-hint");
            builder.AddContent(62, T["Lagerregulering: tæl hvad der står på hylden. Når du sender, kommer forskellen til lageret i kladden."]);
            builder.CloseElement();
        }

        builder.OpenElement(63, "div");
        builder.AddAttribute(64, "class", "mobile-meta");
        builder.OpenElement(65, "span");
        builder.AddContent(66, T["Lokation:"]);
        builder.AddContent(67, " ");
        builder.OpenElement(68, "strong");
        // The location line falls back to a fixed word while no location is known. Counting is
        // blocked in that state too.
        builder.AddContent(69, _location?.Name ?? "ukendt");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(70, "\n\t\t\t");
        builder.OpenElement(71, "span");
        builder.AddContent(72, Products.HasCatalog
            ? T["Produktdata på enheden"]
            : T["Ingen produktdata på enheden - scanning kræver forbindelse"]);
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(73, "\n\t\t");

        builder.OpenElement(74, "form");
        builder.AddAttribute(75, "class", "mobile-scan");
        builder.AddAttribute(76, "onsubmit", EventCallback.Factory.Create<EventArgs>(this, SubmitAsync));
        builder.OpenElement(77, "input");
        builder.AddAttribute(78, "class", "pos-field");
        builder.AddAttribute(79, "data-scan", "field");
        builder.AddAttribute(80, "placeholder", T["Scan eller skriv stregkode — et tal efter en scanning er antallet"]);
        builder.AddAttribute(81, "autofocus");
        builder.AddAttribute(82, "value", BindConverter.FormatValue(_input));
        // The binder writes _input on the change event, and SetUpdatesAttributeName keeps the
        // rendered value in step with it.
        builder.AddAttribute(83, "onchange", EventCallback.Factory.CreateBinder(this, value => _input = value, _input));
        builder.SetUpdatesAttributeName("value");
        builder.CloseElement();
        builder.AddMarkupContent(84, "\n\t\t\t");
        builder.OpenElement(85, "button");
        builder.AddAttribute(86, "class", "pos-primary");
        builder.AddAttribute(87, "type", "submit");
        builder.AddContent(88, T["OK"]);
        builder.CloseElement();
        builder.CloseElement();

        if (_message is not null)
        {
            builder.OpenElement(89, "p");
            builder.AddAttribute(90, "class", _messageIsError ? "pos-error" : "pos-hint");
            builder.AddContent(91, _message);
            builder.CloseElement();
        }

        if (_search.Count > 0)
        {
            builder.OpenElement(92, "div");
            builder.AddAttribute(93, "class", "mobile-lines");
            foreach (MobileProduct product in _search)
            {
                builder.OpenElement(94, "button");
                builder.AddAttribute(95, "class", "mobile-line mobile-card");
                builder.AddAttribute(96, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => CountProduct(product)));
                builder.OpenElement(97, "span");
                builder.AddContent(98, product.Name);
                builder.OpenElement(99, "small");
                builder.AddContent(100, product.Identifier);
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(101, "\n\t\t\t\t\t\t<span></span>\n\t\t\t\t\t\t");
                builder.OpenElement(102, "span");
                builder.AddContent(103, T["Tæl"]);
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
        }

        if (_lines.Count > 0)
        {
            builder.OpenElement(104, "div");
            builder.AddAttribute(105, "class", "mobile-lines");
            foreach (CountLine line in _lines)
            {
                builder.OpenElement(106, "div");
                builder.AddAttribute(107, "class", "mobile-line");
                builder.OpenElement(108, "span");
                builder.AddContent(109, line.Name);
                builder.OpenElement(110, "small");
                builder.AddContent(111, line.Identifier);
                builder.AddMarkupContent(112, " · ");
                builder.AddContent(113, line.LocationName);
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(114, "\n\t\t\t\t\t\t");
                builder.OpenElement(115, "div");
                builder.AddAttribute(116, "class", "mobile-qty");
                builder.OpenElement(117, "button");
                // The minus and plus buttons go through Adjust, which keeps the floor at zero
                // unless the draft allows negative counts.
                builder.AddAttribute(118, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Adjust(line, -1m)));
                builder.AddMarkupContent(119, "−");
                builder.CloseElement();
                builder.AddMarkupContent(120, "\n\t\t\t\t\t\t\t");
                builder.OpenComponent<AmountInput>(121);
                builder.AddComponentParameter(122, "Value", (decimal?)line.Quantity);
                // A null value from AmountInput is passed on, and SetQuantity ignores it, leaving
                // the quantity unchanged.
                builder.AddComponentParameter(123, "ValueChanged",
                    EventCallback.Factory.Create<decimal?>(this, value => SetQuantity(line, value)));
                builder.CloseComponent();
                builder.AddMarkupContent(124, "\n\t\t\t\t\t\t\t");
                builder.OpenElement(125, "button");
                builder.AddAttribute(126, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Adjust(line, 1m)));
                builder.AddContent(127, "+");
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(128, "\n\t\t\t\t\t\t");
                builder.OpenElement(129, "button");
                builder.AddAttribute(130, "class", "pos-link pos-danger");
                builder.AddAttribute(131, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Remove(line)));
                builder.AddContent(132, T["fjern"]);
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
        }
        else
        {
            builder.OpenElement(133, "p");
            builder.AddAttribute(134, "class", "pos-empty");
            builder.AddContent(135, T["Scan det første produkt."]);
            builder.CloseElement();
        }

        // Shows at most five entries for this draft, taken from the 30 most recent journal
        // entries. Older entries for the draft drop out of view even if fewer than five match.
        string key = StockCountService.EntityKey(draft.Id);
        foreach (JournalEntry entry in Journal.Recent(30).Where(it => it.EntityKey == key).Take(5))
        {
            builder.OpenElement(136, "div");
            // Changed and Rejected are styled as warnings and Pending as waiting. Any other state
            // gets only the base card style.
            string tone = entry.State is JournalState.Changed or JournalState.Rejected
                ? "mobile-card-warn"
                : entry.State == JournalState.Pending ? "mobile-card-pending" : "";
            builder.AddAttribute(137, "class", "mobile-card " + tone);
            builder.OpenElement(138, "div");
            builder.AddAttribute(139, "class", "mobile-card-head");
            builder.OpenElement(140, "strong");
            builder.AddContent(141, entry.Description);
            builder.CloseElement();
            builder.AddMarkupContent(142, "\n\t\t\t\t\t");
            builder.OpenElement(143, "span");
            builder.AddAttribute(144, "class", "pos-tag");
            builder.AddContent(145, entry.State switch
            {
                JournalState.Pending => T["Venter på forbindelse"],
                JournalState.Sent => T["I Sapera"],
                JournalState.Changed => T["Ændret i Sapera"],
                JournalState.Rejected => T["Afvist"],
                _ => T["Droppet"]
            });
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(146, "\n\t\t\t\t");
            builder.OpenElement(147, "small");
            builder.AddContent(148, entry.CreatedAt.ToString("dd-MM HH:mm"));
            builder.AddContent(149, entry.Result is { } result ? " · " + result : "");
            builder.AddContent(150, entry.Message is { } message ? " · " + message : "");
            builder.CloseElement();
            builder.CloseElement();
        }
    }

    /// <summary>
    /// A draft given as a parameter opens at once with no list. Otherwise drafts load, refreshed
    /// only when online. The default location is loaded in both cases, after the draft is opened or
    /// the list is loaded.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        if (Draft is { } given)
        {
            Open(given);
        }
        else
        {
            await LoadDraftsAsync(Session.IsOnline);
        }
        _location = await Counts.DefaultLocationAsync();
    }

    /// <summary>
    /// Only the first render sets up the scanner, because the element and JS runtime are ready only
    /// after a render. Later renders reuse the same listener.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (!firstRender) return;
        _self = DotNetObjectReference.Create(this);
        _scanner = await Js.InvokeAsync<IJSObjectReference>("import", "./_content/Qualara.PointOfSale.OfflinePos.Shared/scanner.js");

        // Siden kan være lukket mens modulet blev hentet.
        if (_disposed) return;
        _listener = await _scanner.InvokeAsync<IJSObjectReference>("listen", _self);
    }

    /// <summary>
    /// Swallows JSDisconnectedException and TaskCanceledException because the JS side may already
    /// be gone when the page is torn down. _self is disposed after the JS calls so the listener
    /// does not outlive its target.
    /// </summary>
    public async ValueTask DisposeAsync()
    {
        _disposed = true;
        try
        {
            if (_listener is not null) await _listener.InvokeVoidAsync("dispose");
            if (_scanner is not null) await _scanner.DisposeAsync();
        }
        catch (Exception e) when (e is JSDisconnectedException or TaskCanceledException) { }
        _self?.Dispose();
    }

    /// <summary>
    /// Called from JS by the scanner module. Scans while the list is shown are ignored.
    /// StateHasChanged is needed because a JS-invoked call does not trigger a render on its own.
    /// </summary>
    [JSInvokable]
    public async Task OnScanned(string code)
    {
        if (_draft is null) return;
        await HandleCodeAsync(code);
        StateHasChanged();
    }

    /// <summary>
    /// The tuple assignment sets _drafts and _fetchedAt together inside the guarded call. The
    /// finally block clears _busy even if the await throws.
    /// </summary>
    private async Task LoadDraftsAsync(bool refresh)
    {
        _busy = true;
        try
        {
            _loadError = await Loader.RunAsync(async () =>
                (_drafts, _fetchedAt) = await Counts.DraftsAsync(refresh));
        }
        finally
        {
            _busy = false;
        }
    }

    /// <summary>
    /// Lines are reloaded from the device store, so reopening a draft shows counts made earlier.
    /// Old messages and search hits are cleared.
    /// </summary>
    private void Open(CountDraft draft)
    {
        _draft = draft;
        _lines = Counts.Lines(draft.Id);
        _message = null;
        _search = [];
    }

    /// <summary>
    /// A draft given by the parent is closed by raising OnClose. Otherwise clearing _draft returns
    /// to the list. _lines can stay, because Open reloads them.
    /// </summary>
    private async Task Close()
    {
        // En givet kladde lukkes af den der gav den.
        if (Draft is not null)
        {
            await OnClose.InvokeAsync();
            return;
        }
        _draft = null;
        _search = [];
    }

    /// <summary>
    /// The field is cleared before handling so the next scan starts empty. Input that is blank
    /// after trimming is ignored.
    /// </summary>
    private async Task SubmitAsync()
    {
        string code = _input.Trim();
        _input = "";
        if (code.Length > 0) await HandleCodeAsync(code);
    }

    /// <summary>
    /// Tries each reading in turn: quantity, location card, exact barcode, then search. The first
    /// one that applies returns, so a code that fits several is read as the earliest.
    /// </summary>
    private async Task HandleCodeAsync(string code)
    {
        _search = [];
        _messageIsError = false;
        // A short number typed after a scan sets the quantity of the first line. The code is
        // parsed with Danish number rules, so "2,5" becomes 2.5 and "1.000" becomes 1000. Codes
        // longer than five characters, or any code while no lines exist, go on to the barcode
        // lookup.
        if (code.Length <= 5
            && decimal.TryParse(code, NumberStyles.Number, CultureInfo.GetCultureInfo("da-DK"),
                out decimal quantity)
            && _lines.Count > 0)
        {
            SetQuantity(_lines[0], quantity);
            _message = T.Format("{0}: {1:0.##} stk.", _lines[0].Name, quantity);
            return;
        }
        // Et lokationskort (?Z + id) skifter den lokation der tælles på.
        if (code.StartsWith("?Z", StringComparison.OrdinalIgnoreCase)
            && int.TryParse(code.Substring(2), out int locationId))
        {
            // A null result means the location is unknown to Counts. The message tells the user
            // that the first lookup needs a connection.
            CountLocation? location = await Counts.LocationAsync(locationId);
            if (location is null)
            {
                Error(T.Format("Lokation {0} kendes ikke (kræver forbindelse første gang)", locationId));
                return;
            }
            _location = location;
            _message = T.Format("Lokation: {0}", location.Name);
            return;
        }
        MobileProduct? product = await Products.FindByBarcodeAsync(code);
        if (product is not null)
        {
            CountProduct(product);
            return;
        }
        // With no exact barcode match, the code is used as a search text. Several hits are shown
        // as choices, and none gives an error.
        _search = Products.Search(code);
        if (_search.Count == 0) Error(T.Format("Ingen produkter med \"{0}\"", code));
        else _message = T["Vælg produktet:"];
    }

    /// <summary>
    /// Counting needs both an open draft and a known location. The message reads the quantity from
    /// the first returned line, taken as the one just counted.
    /// </summary>
    private void CountProduct(MobileProduct product)
    {
        if (_draft is not { } draft) return;
        if (_location is not { } location)
        {
            Error(T["Butikkens lokation kendes ikke endnu — åbn optællingen med forbindelse første gang, eller scan en lokation (?Z)"]);
            return;
        }
        _lines = Counts.Count(draft.Id, product, location, null);
        _search = [];
        _message = T.Format("{0}: {1:0.##} stk.", product.Name, _lines[0].Quantity);
    }

    /// <summary>
    /// Clamps the result at zero unless the draft allows negative counts. For example, quantity 0
    /// with delta -1 gives max(0, -1) = 0. With negatives allowed the floor is decimal.MinValue, so
    /// it gives -1.
    /// </summary>
    private void Adjust(CountLine line, decimal delta)
    {
        if (_draft is { } draft)
            _lines = Counts.SetQuantity(draft.Id, line,
                Math.Max(draft.IsNegativeCountAllowed ? decimal.MinValue : 0m, line.Quantity + delta));
    }

    private void SetQuantity(CountLine line, decimal? quantity)
    {
        // Tom eller mislæst talbox lader antallet stå.
        if (_draft is { } draft && quantity is { } value)
            _lines = Counts.SetQuantity(draft.Id, line, value);
    }

    private void Remove(CountLine line)
    {
        if (_draft is { } draft) _lines = Counts.Remove(draft.Id, line);
    }

    /// <summary>
    /// Queues the draft through Counts.Send and clears the lines right away. Online, the journal is
    /// run at once and the entry is looked up among the 10 most recent. The result is shown only if
    /// that entry is Sent; otherwise the "sending" message stays.
    /// </summary>
    private async Task SendAsync()
    {
        if (_draft is not { } draft) return;
        JournalEntry entry = Counts.Send(draft);
        _lines = [];
        _message = Session.IsOnline ? T["Sender …"] : T["Gemt — sendes når der er forbindelse."];
        if (Session.IsOnline)
        {
            await Runner.RunAsync();
            JournalEntry? sent = Journal.Recent(10).FirstOrDefault(it => it.Id == entry.Id);
            _message = sent is {
                State: JournalState.Sent
            } ? T.Format("Sendt: {0}", sent.Result) : _message;
        }
    }

    /// <summary>
    /// The only place that sets the error style. HandleCodeAsync resets it for each new code.
    /// </summary>
    private void Error(string message)
    {
        _message = message;
        _messageIsError = true;
    }

    /// <summary>
    /// Maps a draft kind to its label for the list cards. Any kind not named here gets the generic
    /// label.
    /// </summary>
    private static string KindName(StockDraftKind kind) => kind switch
    {
        StockDraftKind.Settlement => Texts.L("Statusoptælling"),
        StockDraftKind.Delivery => Texts.L("Levering"),
        StockDraftKind.InternalTransfer => Texts.L("Intern overførsel"),
        StockDraftKind.StockAdjustment => Texts.L("Lagerregulering"),
        _ => Texts.L("Kladde")
    };

    /// <summary>
    /// Tone for the kind chip, paired case by case with KindName. Unnamed kinds get the neutral
    /// tone.
    /// </summary>
    private static string KindTone(StockDraftKind kind) => kind switch
    {
        StockDraftKind.Settlement => "info",
        StockDraftKind.Delivery => "ok",
        StockDraftKind.InternalTransfer => "special",
        StockDraftKind.StockAdjustment => "warn",
        _ => "neutral"
    };
}
