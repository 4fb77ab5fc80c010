/*
 * Maintains a page of stock drafts. On start it loads the draft list and reopens the last used
 * draft; when offline it lists only the cached count drafts. New lines from the scanner or the
 * picker are collected locally in _new and sent together through Drafts.AddAsync, which returns
 * one appendix number. Nearly every server action runs through RunAsync and then reloads the open
 * draft with LoadLinesAsync. Several actions take two steps: an Ask method fills a nullable field,
 * and a second method acts on that value and clears it. Most actions dereference _draft with !, so
 * they need a selected draft.
 */
using System.Globalization;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.PointOfSale.Kernel.Pricing;
using Qualara.PointOfSale.OfflinePos.App.Bookkeeping;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Mobile.Components;
using Qualara.PointOfSale.OfflinePos.Mobile.Counting;
using Qualara.PointOfSale.OfflinePos.Orders.Components;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Shared;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using static System.Globalization.CultureInfo;
using static System.StringComparer;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// Lagerkladder: butikkens kladder; nye linjer lægges i den valgte kladde og sendes samlet som ét bilag.
/// </summary>
public partial class StockDraftsPage : ComponentBase
{
    /// <summary>
    /// Used only by Money, so amounts always use Danish grouping and decimals, whatever the user's
    /// culture: 1234.5 becomes "1.234,50".
    /// </summary>
    private static readonly CultureInfo Danish = GetCultureInfo("da-DK");

    /// <summary>
    /// Each caption goes through Texts.K here and is later passed back to ResetCostPricesAsync,
    /// which looks it up again with T[caption] for the result message.
    /// </summary>
    private static readonly (CostPriceReset Kind, string Caption)[] CostPriceResets =
    [
        (CostPriceReset.Default, Texts.K("Brug std. kostpris")),
        (CostPriceReset.Average, Texts.K("Brug gns. kostpris")),
        (CostPriceReset.AvailabilityAverage, Texts.K("Brug FIFO gns. kostpris")),
        (CostPriceReset.LatestPurchase, Texts.K("Brug seneste indkøbspris"))
    ];

    /// <summary>
    /// Products chosen for AddToDeprecationAsync. Only their distinct ids are sent.
    /// </summary>
    private IReadOnlyList<ProductHit> _deprecationProducts = [];
    /// <summary>
    /// Server lines of the open draft. Only LoadLinesAsync replaces them, and MergeAsync compares
    /// their count before and after a merge.
    /// </summary>
    private IReadOnlyList<StockDraftLine> _lines = [];
    /// <summary>
    /// Local lines not yet sent, newest first because Add inserts at index 0. The list is cleared
    /// when another draft is loaded and after a successful send.
    /// </summary>
    private readonly List<NewLine> _new = [];
    private bool _printing;
    private bool _auditLog;
    private bool _moreOpen;
    private int? _stockAppendix;
    private bool _picking;
    private bool _withStockCount;
    private bool _deprecationAdd;
    private DateOnly _deprecationDate;
    /// <summary>
    /// Null until OnInitializedAsync has loaded the list or fallen back to the offline count
    /// drafts. LoadLinesAsync rewrites the EntriesCount of the entry it loads.
    /// </summary>
    private IReadOnlyList<StockDraftSummary>? _drafts;
    /// <summary>
    /// The selected draft. While it is null, ScanAsync refuses input and the Ask methods do
    /// nothing.
    /// </summary>
    private StockDraftSummary? _draft;
    private string? _error;
    private string? _message;
    private int? _labelCandidates;
    private bool _busy;
    private List<PriceUpdate>? _priceUpdates;
    private bool _exVat;
    private bool _linesView;
    private bool _confirmClear;
    private DateOnly? _stockDate;
    private IReadOnlyList<(int Id, string Name)>? _locations;
    private int? _costPriceLines;
    private DateOnly? _revertFrom;
    private IReadOnlyList<RevertibleCount>? _revertible;
    private IReadOnlyList<(string Product, decimal Count, string? Location)>? _reservations;
    private int? _confirmVoucher;
    private int? _moveVoucher;
    private SerialsEdit? _serialsEdit;
    private string? _deprecatePercent;
    /// <summary>
    /// Filled by AskResetAsync with the preview of the reset. ResetAsync does nothing while it is
    /// null and clears it before calling the server.
    /// </summary>
    private (bool? Complete, DateTimeOffset From, int Count)? _reset;
    private IReadOnlyList<string>? _bookWarnings;
    /// <summary>
    /// Number of later counts found by AskBookAsync for a settlement draft. When it is above zero,
    /// BookAsync asks the server to delete them.
    /// </summary>
    private int _laterCounts;

    [Inject] private SnapshotCatalog Catalog { get; set; } = null!;
    [Inject] private PriceDisplay Prices { get; set; } = null!;
    [Inject] private ProductCards Cards { get; set; } = null!;
    [Inject] private RegisterAccess Access { get; set; } = null!;
    [Inject] private StockCountService Counts { get; set; } = null!;
    [Inject] private TimeProvider Time { get; set; } = null!;
    [Inject] private StockDrafts Drafts { get; set; } = null!;
    [Inject] private UiErrors Errors { get; set; } = null!;
    [Inject] private Texts T { get; set; } = null!;

    /// <summary>Linjens pris i den visningstilstand der er valgt på siden.</summary>
    private void SetPrice(NewLine line, object? value)
    {
        // Input that cannot be evaluated, and negative prices, are ignored and leave the price as
        // it was. When _exVat is set, the typed value is passed through WithSalesPriceExVat, and
        // SalesPrice keeps whatever that margin returns.
        if (NumberExpression.Evaluate(value?.ToString()) is { } price && price >= 0)
        {
            line.SalesPrice = (_exVat ? line.Margin.WithSalesPriceExVat(price) : line.Margin.WithSalesPrice(price)).SalesPrice;
        }
    }

    private static void SetDg(NewLine line, object? value)
    {
        // Unlike SetPrice, this has no lower bound: any number that evaluates is passed to WithDg,
        // and the line takes the resulting sales price.
        if (NumberExpression.Evaluate(value?.ToString()) is { } dg)
        {
            line.SalesPrice = line.Margin.WithDg(dg).SalesPrice;
        }
    }

    private static string Money(decimal value) => value.ToString("N2", Danish);

    /// <summary>
    /// Lowest allowed count. It is -999 when negatives are allowed, otherwise 0 when zero is
    /// allowed, otherwise 1. AllowsNegative wins when both flags are set, and with no draft the
    /// result is 1.
    /// </summary>
    private int Minimum => _draft?.AllowsNegative == true ? -999 : _draft?.AllowsZero == true ? 0 : 1;

    protected override async Task OnInitializedAsync()
    {
        // The display mode is copied once, so later changes to Prices.ExVat do not reach this
        // page.
        _exVat = Prices.ExVat;
        await RunAsync(async () =>
        {
            try
            {
                // The count drafts are refreshed without awaiting, so the page is not held up.
                // Errors from that refresh are only logged inside RefreshCountDraftsAsync.
                _drafts = await Drafts.ListAsync();
                _ = RefreshCountDraftsAsync();
            }
            catch (OfflineException)
            {
                // Offline, only the cached count drafts can be opened. The return also skips
                // reopening the last draft.
                _drafts = OfflineCountDrafts();
                _message = T["Offline — kun optællingskladderne kan bruges uden forbindelse."];
                return;
            }
            // Reopens the draft last used, if it is still in the list. If no entry matches, no
            // draft is opened.
            StockDraftSummary? last = _drafts.FirstOrDefault(it => it.Id == Drafts.LastDraftId);
            if (last is not null)
            {
                await OpenDraftAsync(last);
            }
        });
    }

    /// <summary>
    /// Optællingskladder uden forbindelse: de, der sidst er hentet.
    /// </summary>
    private IReadOnlyList<StockDraftSummary> OfflineCountDrafts() => Counts.Cached().Drafts
        .Where(it => it.Kind is StockDraftKind.Settlement or StockDraftKind.StockAdjustment)
        .Select(it => new StockDraftSummary(it.Id, StockDrafts.DisplayName(it.Name),
            StockDrafts.KindName(it.Kind), it.EntriesCount, it.IsNegativeCountAllowed, false, false)
        { IsCount = true, DraftKind = it.Kind })
        .ToList();

    /// <summary>Henter optællingskladderne igen, så de også findes uden forbindelse.</summary>
    private async Task RefreshCountDraftsAsync()
    {
        // This runs unawaited from OnInitializedAsync, so every failure except
        // OutOfMemoryException is logged here instead of reaching the page.
        try { await Counts.DraftsAsync(true); }
        catch (Exception e) when (e is not OutOfMemoryException) { Errors.Log(e); }
    }

    /// <summary>Den lokale kladde som kassestedets egne indgange ses mod.</summary>
    private static CountDraft CountDraftOf(StockDraftSummary draft) => new(
        draft.Id, draft.Name, draft.DraftKind == StockDraftKind.StockAdjustment
            ? StockDraftKind.StockAdjustment : StockDraftKind.Settlement,
        draft.EntriesCount, draft.AllowsNegative);

    /// <summary>Scanneren: finder produktet og lægger det i kladden.</summary>
    public Task ScanAsync(string code) => InvokeAsync(() =>
    {
        // A count draft takes scans only while its lines view is shown. Because this check runs
        // first, the current error and message are left untouched.
        if (_draft is { IsCount: true } && !_linesView)
        {
            return;
        }
        // ScanAsync does not use RunAsync, so it clears the messages and calls StateHasChanged
        // itself. It runs through InvokeAsync so the scanner callback reaches the component's
        // dispatcher.
        _error = null;
        _message = null;
        if (_draft is null)
        {
            _error = T["Vælg en lagerkladde, før du scanner."];
            StateHasChanged();
            return;
        }
        // Looks the code up in the local snapshot catalogue only. No server call is made.
        ProductHit? hit = Catalog.FindByBarcode(code);
        if (hit is null)
        {
            _error = T.Format("Ingen produkter med stregkoden {0}.", code);
            StateHasChanged();
            return;
        }
        // Add merges repeated scans of the same product and variant into one line.
        Add(hit);
        StateHasChanged();
    });

    /// <summary>
    /// Handles _busy and errors itself instead of using RunAsync, because it must always close the
    /// dialog and reload before it reports. Like every other action, it needs _draft.
    /// </summary>
    private async Task AddToDeprecationAsync()
    {
        _busy = true;
        _error = null;
        _message = null;
        try
        {
            // The cut-off date becomes a DateTimeOffset at midnight. Its offset comes from the
            // machine's local zone, not from the injected TimeProvider as in LocalDay.
            string? problem = await Drafts.AddToDeprecationAsync(_draft!.Id,
                [.. _deprecationProducts.Select(it => it.ProductId).Distinct()],
                new DateTimeOffset(_deprecationDate.ToDateTime(TimeOnly.MinValue)));
            // Both outcomes reload the lines, so the draft is current even when the server reports
            // a problem string.
            _deprecationAdd = false;
            await LoadLinesAsync(_draft);
            if (problem is not null)
            {
                _error = problem;
            }
            else
            {
                _message = T.Format("{0} produkter er tilføjet med deres lager.", _deprecationProducts.Count);
            }
        }
        catch (Exception e) when (e is not OutOfMemoryException)
        {
            // OfflineException gets a fixed text. Any other error is shown as the text that
            // Errors.Report returns.
            _error = e is OfflineException
                ? T["Sapera kan ikke nås lige nu."]
                : Errors.Report(e);
        }
        finally
        {
            _busy = false;
        }
    }

    /// <summary>Et varehit fra pickeren lægges i kladden (eller med lagerantallet via Sapera).</summary>
    private async Task PickedAsync(ProductHit hit)
    {
        // The picker closes before either path runs, even if the server call then fails.
        _picking = false;
        _error = null;
        _message = null;
        // Without stock count, the hit becomes a local unsent line. With it, the server adds the
        // line and the draft is reloaded.
        if (!_withStockCount)
        {
            Add(hit);
            return;
        }
        _busy = true;
        try
        {
            await Drafts.AddWithStockCountAsync(_draft!.Id, hit.ProductId);
            await LoadLinesAsync(_draft);
            _message = T.Format("{0} er tilføjet med lagerantallet.", hit.Name);
        }
        catch (Exception e) when (e is not OutOfMemoryException)
        {
            _error = e is OfflineException
                ? T["Sapera kan ikke nås lige nu."]
                : Errors.Report(e);
        }
        finally
        {
            _busy = false;
        }
    }

    /// <summary>Et varehit som en linje med variantens kostpris og katalogens salgspris.</summary>
    private NewLine NewLineFor(ProductHit hit)
    {
        // A variant is shown as "Product · Variant".
        string name = hit.VariantName is null ? hit.Name : $"{hit.Name} · {hit.VariantName}";
        // A hit without a catalogue price starts at 0 for both the initial and the current sales
        // price.
        decimal catalog = hit.Price ?? 0;
        try
        {
            // GetProduct throws InvalidOperationException when the product cannot be found. The
            // catch below then builds a line with only the catalogue price.
            CatalogProduct product = Catalog.GetProduct(hit.ProductId, hit.VariantId);
            // A serial-tracked product in a draft kind other than Settlement, Delivery or
            // StockAdjustment becomes an instance-picking line. It starts at count 0 and gets its
            // count from Pick. In a Delivery draft, the same product instead needs typed serial
            // numbers.
            bool variant = product.RequiresInstance
                && _draft?.DraftKind is not (StockDraftKind.Settlement or StockDraftKind.Delivery
                    or StockDraftKind.StockAdjustment);
            return new NewLine(hit.ProductId, hit.VariantId, name)
            {
                Count = variant ? 0 : 1,
                NeedsSerialNumbers = product.RequiresInstance && _draft?.DraftKind is StockDraftKind.Delivery,
                InstanceChoices = variant
                    ? Catalog.Instances(hit.ProductId, hit.VariantId) : null,
                CostPrice = product.VariantCostPrice ?? product.ProductCostPrice ?? 0,
                VatRate = product.Accounting.VatRate ?? 25,
                InitialSalesPrice = catalog,
                SalesPrice = catalog
            };
        }
        catch (InvalidOperationException)
        {
            // Produktet kan ikke slås op i katalogen — linjen får kun katalogprisen.
            return new NewLine(hit.ProductId, hit.VariantId, name) { InitialSalesPrice = catalog, SalesPrice = catalog };
        }
    }

    private void Add(ProductHit hit)
    {
        // Lines match on both product and variant, so two variants of one product stay as separate
        // lines.
        NewLine? existing = _new.FirstOrDefault(it => it.ProductId == hit.ProductId && it.VariantId == hit.VariantId);
        if (existing is not null)
        {
            // For an instance-picking line, the count is tied to the picked instances, so a repeat
            // scan changes nothing.
            if (existing.InstanceChoices is null)
            {
                existing.Count++;
                return;
            }
            // Serienummervaren er allerede med — varerne vælges i listen på linjen.
        }
        else
        {
            _new.Insert(0, NewLineFor(hit));
        }
    }

    /// <summary>Viser kladdens linjer: i en optællingskladde lagerlinjerne frem for nye optællinger.</summary>
    private Task ShowLinesAsync()
    {
        // The draft is captured before the async work. With no draft, the call does nothing.
        StockDraftSummary? draft = _draft;
        return draft is null ? Task.CompletedTask : RunAsync(async () =>
        {
            _linesView = true;
            await LoadLinesAsync(draft);
        });
    }

    private Task OpenAsync(StockDraftSummary draft)
    {
        // Opening from the list always leaves the lines view, so a count draft shows its count
        // screen again.
        _linesView = false;
        return RunAsync(() => OpenDraftAsync(draft));
    }

    /// <summary>Vælger en kladde: en optællingskladde vises som optællingsskærmen i panelet.</summary>
    private Task OpenDraftAsync(StockDraftSummary draft)
    {
        // Any draft that is not a count draft is loaded from the server, and LoadLinesAsync sets
        // _draft there. A count draft is selected without a server call, which is why it can open
        // offline. _new is cleared, while _lines is left as it was.
        if (!draft.IsCount)
        {
            return LoadLinesAsync(draft);
        }
        _draft = draft;
        _new.Clear();
        return Task.CompletedTask;
    }

    /// <summary>
    /// Ved ændrede priser spørges først, om de også skal opdateres på produktkortet.
    /// Varianter har ingen pris på produktkortet.
    /// </summary>
    private Task SendOrAskAsync()
    {
        // Changed prices first open the price question. Each update is ticked by default only for
        // lines without a variant. Otherwise the lines are sent directly, without product-card
        // updates.
        if (_new.Any(it => it.IsPriceChanged))
        {
            _priceUpdates = _new.Where(it => it.IsPriceChanged)
                .Select(it => new PriceUpdate(it) { Apply = it.VariantId is null }).ToList();
            return Task.CompletedTask;
        }
        return SendAsync(false);
    }

    private Task SendAsync(bool updateProducts) => RunAsync(async () =>
    {
        // Delivery lines need one serial number per unit, all present and with no two alike, or
        // SerialNumbers returns null. A failed check returns before _priceUpdates is cleared, so
        // the question can be answered again.
        if (_new.FirstOrDefault(it => it.NeedsSerialNumbers && it.SerialNumbers() is null) is { } missing)
        {
            _error = T.Format("Skriv et serienummer for hver af de {0} stk. {1} (forskellige).", missing.Count, missing.Name);
            return;
        }
        // An instance-picking line with no picks would send no items, so it is refused.
        if (_new.FirstOrDefault(it => it.InstanceChoices is not null && it.Picked.Count == 0) is { } unpicked)
        {
            _error = T.Format("Vælg serienummervarerne for {0}.", unpicked.Name);
            return;
        }
        // Product cards are updated only for ticked lines, and only when the caller asked for
        // updates.
        List<PriceUpdate> updates = updateProducts ? (_priceUpdates ?? []).Where(it => it.Apply).ToList() : [];
        _priceUpdates = null;
        // A plain line becomes one item carrying its count. An instance line becomes one item per
        // picked instance, each with count 1: three picks give three items that share one sales
        // price.
        int appendix = await Drafts.AddAsync(_draft!.Id, _new.SelectMany<NewLine, StockDraftItem>(it =>
            it.InstanceChoices is null
                ? [new StockDraftItem(it.ProductId, it.VariantId, it.Count, it.SalesPrice,
                    it.NeedsSerialNumbers ? it.SerialNumbers() : null)]
                : it.Picked.Select(instance => new StockDraftItem(it.ProductId, it.VariantId, 1, it.SalesPrice)
                { InstanceIds = [instance] })).ToList());
        // The count is of local lines, not of items, and is taken before the list is cleared.
        int count = _new.Count;
        _new.Clear();
        int updated = 0;
        foreach (PriceUpdate update in updates)
        {
            // Card updates run only after the draft has accepted the lines. A false result is left
            // out of the tally, and an exception reaches RunAsync after _new is already empty.
            if (await Cards.SetCurrentPriceAsync(update.Line.ProductId, update.Line.SalesPrice))
            {
                updated++;
            }
        }
        await LoadLinesAsync(_draft);
        // The text depends on whether the draft is booked at once and on singular or plural. The
        // card tally is added only when updates were asked for, for example "2 af 3".
        _message = (_draft.IsBookedAtOnce
                ? count == 1 ? T.Format("{0} linje sendt som bilag {1}, som Sapera bogfører med det samme.", count, appendix) : T.Format("{0} linjer sendt som bilag {1}, som Sapera bogfører med det samme.", count, appendix)
                : count == 1 ? T.Format("{0} linje lagt i kladden som bilag {1}.", count, appendix) : T.Format("{0} linjer lagt i kladden som bilag {1}.", count, appendix))
            + (updates.Count > 0 ? " " + T.Format("{0} af {1} priser opdateret på produktkortet.", updated, updates.Count) : "");
    });

    /// <summary>Dagens begyndelse (lokal midnat) som tidspunkt.</summary>
    private static DateTimeOffset LocalDay(DateOnly day, TimeProvider time)
    {
        // The offset is read for that date from the TimeProvider's zone. In a zone with daylight
        // saving, a summer date and a winter date can get different offsets.
        DateTime date = day.ToDateTime(TimeOnly.MinValue);
        return new DateTimeOffset(date, time.LocalTimeZone.GetUtcOffset(date));
    }

    /// <summary>Finder kladdens optællede linjer der er bogført siden en dato (uden at tilbageføre noget).</summary>
    private Task OpenRevertAsync(DateOnly from) => RunAsync(async () =>
    {
        _revertFrom = from;
        // Cleared before the call, so a failed lookup leaves no list from an earlier date.
        _revertible = null;
        // The lookup takes only the date, not the draft id.
        _revertible = await Drafts.RevertibleAsync(LocalDay(from, Time));
    });

    /// <summary>Flytter de optællinger der er bogført siden dagen tilbage til kladden.</summary>
    private Task RevertAsync(DateOnly from) => RunAsync(async () =>
    {
        // The count in the message is the size of the last preview, not a result from the server.
        // It is 0 if no preview was loaded.
        int count = _revertible?.Count ?? 0;
        await Drafts.RevertAsync(_draft!.Id, LocalDay(from, Time));
        _revertFrom = null;
        _revertible = null;
        await LoadLinesAsync(_draft!);
        _message = T.Format("{0} optællinger er tilbageført til kladden.", count);
    });

    /// <summary>Tæller kladdens linjer, hvis kostpris kan rettes.</summary>
    private Task AskCostPricesAsync() => RunAsync(async () =>
    {
        // A non-null value opens the cost-price choice. ResetCostPricesAsync clears it again.
        _costPriceLines = await Drafts.CostPriceLinesAsync(_draft!.Id);
    });

    /// <summary>Retter kostprisen på kladdens linjer efter det valgte grundlag.</summary>
    private Task ResetCostPricesAsync(CostPriceReset kind, string caption) => RunAsync(async () =>
    {
        // The choice is closed before the call, so it also closes when the reset fails.
        _costPriceLines = null;
        string? problem = await Drafts.ResetCostPricesAsync(_draft!.Id, kind);
        if (problem is not null)
        {
            _error = problem;
            return;
        }
        await LoadLinesAsync(_draft!);
        _message = T.Format("Kostpriserne er rettet ({0}).", T[caption]);
    });

    /// <summary>Butikkens lokationer, når der vælges “Lokation på produkterne”.</summary>
    private Task LoadLocationsAsync() => RunAsync(async () =>
    {
        _locations = await Drafts.LocationsAsync();
    });

    /// <summary>Sætter den valgte lokation på alle kladdens varer.</summary>
    private Task AddLocationAsync((int Id, string Name) location) => RunAsync(async () =>
    {
        // The location list is closed before the call, whatever its outcome.
        _locations = null;
        await Drafts.AddLocationToProductsAsync(_draft!.Id, location.Id);
        _message = T.Format("Produkterne på kladdens linjer har nu lokationen {0}.", location.Name);
    });

    /// <summary>Reservationerne på kladdens varer, til liste i kladden.</summary>
    private Task ShowReservationsAsync() => RunAsync(async () =>
    {
        _reservations = await Drafts.ReservationsAsync(_draft!.Id);
    });

    /// <summary>Lægger reservationerne i optællingen.</summary>
    private Task AddReservationsAsync() => RunAsync(async () =>
    {
        // The count in the message comes from the reservations already listed.
        int count = _reservations?.Count ?? 0;
        await Drafts.AddReservationsAsync(_draft!.Id);
        _reservations = null;
        _message = T.Format("{0} reservationer er lagt i optællingen.", count);
    });

    private Task AskLabelsAsync() => RunAsync(async () =>
    {
        int count = await Drafts.LabelCandidatesAsync(_draft!.Id);
        _labelCandidates = count;
        // With no candidates, the field is set back to null, so only the message is left.
        if (count == 0)
        {
            _message = T["Ingen linjer at tilføje til en labelkladde (kun linjer med et antal)."];
            _labelCandidates = null;
        }
    });

    /// <summary>
    /// This does not run through RunAsync: errors pass to the caller, which gets the message text.
    /// The count comes from the earlier AskLabelsAsync, or 0.
    /// </summary>
    private async Task<string> AddLabelsAsync(int labelDraftId)
    {
        await Drafts.AddToLabelDraftAsync(_draft!.Id, labelDraftId);
        return T.Format("{0} linjer tilføjet til labelkladden.", _labelCandidates ?? 0);
    }

    private Task MergeAsync() => RunAsync(async () =>
    {
        // The line count before the merge is compared with the count after the reload, for example
        // "12 linjer samlet til 5".
        int before = _lines.Count;
        await Drafts.MergeAsync(_draft!.Id);
        await LoadLinesAsync(_draft!);
        _message = T.Format("{0} linjer samlet til {1}.", before, _lines.Count);
    });

    /// <summary>Et serienummer ændret i redigeringen (gemmes først med Gem).</summary>
    private void SetSerial(int instanceDraftId, ChangeEventArgs e) => _serialsEdit!.Values[instanceDraftId] = e.Value?.ToString() ?? string.Empty;

    /// <summary>Serienumrene der er rettet siden redigeringen blev åbnet, sendes til Sapera (ét nyt nummer pr. vare).</summary>
    private Task SaveSerialsAsync(StockDraftLine line) => RunAsync(async () =>
    {
        // With no edit open, nothing is saved.
        if (_serialsEdit is not { } edit)
        {
            return;
        }
        foreach (DraftSerialNumber serial in line.SerialNumbers)
        {
            if (edit.Values.TryGetValue(serial.Id, out string? value))
            {
                // Only non-empty values that differ from the current number are sent, one call
                // each. A cleared box leaves the stored serial number unchanged.
                string trimmed = value.Trim();
                if (trimmed.Length > 0 && trimmed != serial.SerialNumber)
                {
                    await Drafts.SetSerialNumberAsync(serial.Id, trimmed);
                }
            }
        }
        // The edit is closed only after every call succeeds. If one fails, RunAsync keeps the edit
        // and its typed values open.
        _serialsEdit = null;
        await LoadLinesAsync(_draft!);
    });

    private Task ConfirmAsync(int? lineId, bool confirmed = true) => RunAsync(async () =>
    {
        await Drafts.ConfirmCountsAsync(_draft!.Id, lineId, confirmed);
        await LoadLinesAsync(_draft!);
    });

    private Task ClearAsync() => RunAsync(async () =>
    {
        // The confirmation closes first, so it does not stay open after a failed clear.
        _confirmClear = false;
        await Drafts.ClearAsync(_draft!.Id);
        await LoadLinesAsync(_draft!);
        _message = T.Format("{0} er ryddet.", _draft!.Name);
    });

    /// <summary>Nedskrivning af kostprisen på alle kladdens linjer, i procent.</summary>
    private Task DeprecateAsync() => RunAsync(async () =>
    {
        // The percent is read in the current culture and must be above 0 and at most 100. In
        // da-DK, "12,5" means 12.5, "0" is refused and "100" is accepted. The text is kept on
        // error.
        if (!decimal.TryParse(_deprecatePercent, NumberStyles.Number, CultureInfo.CurrentCulture, out decimal percent)
            || percent <= 0 || percent > 100)
        {
            _error = T["Skriv en procent mellem 0 og 100."];
            return;
        }
        _deprecatePercent = null;
        await Drafts.DeprecateAsync(_draft!.Id, percent);
        await LoadLinesAsync(_draft!);
        _message = T.Format("Kostprisen er nedskrevet {0} % på kladdens linjer.",
            percent.ToString("0.##", CultureInfo.CurrentCulture));
    });

    /// <summary>Rykker lagerdatoen på tværs af kladdens linjer (brugerens lokale midnat).</summary>
    private Task ChangeStockDateAsync(DateOnly day) => RunAsync(async () =>
    {
        _stockDate = null;
        // This is the same midnight conversion as LocalDay, written inline with the injected time
        // zone.
        DateTime date = day.ToDateTime(TimeOnly.MinValue);
        await Drafts.ChangeStockDateAsync(_draft!.Id, new DateTimeOffset(date, Time.LocalTimeZone.GetUtcOffset(date)));
        await LoadLinesAsync(_draft!);
        _message = T.Format("Lagerdatoen er {0} på kladdens linjer.", day.ToString("dd-MM-yyyy", CultureInfo.InvariantCulture));
    });

    /// <summary>Flytter et bilag med alle dets linjer til en anden kladde.</summary>
    private Task MoveVoucherAsync(int voucher, StockDraftSummary target) => RunAsync(async () =>
    {
        _moveVoucher = null;
        // The ids come from _lines, so the move covers the lines of that appendix as last loaded.
        await Drafts.MoveAsync(_draft!.Id, target.Id,
            [.. _lines.Where(it => it.AppendixNo == voucher).Select(it => it.Id)]);
        await LoadLinesAsync(_draft!);
        _message = T.Format("Bilag {0} er flyttet til {1}.", voucher, target.Name);
    });

    /// <summary>Fjerner et helt bilag fra kladden.</summary>
    private Task RemoveVoucherAsync(int voucher) => RunAsync(async () =>
    {
        _confirmVoucher = null;
        await Drafts.RemoveVoucherAsync(_draft!.Id, voucher);
        await LoadLinesAsync(_draft!);
        _message = T.Format("Bilag {0} er fjernet fra kladden.", voucher);
    });

    private Task SetCountAsync(StockDraftLine line, decimal count) => RunAsync(async () =>
    {
        await Drafts.SetCountAsync(line.Id, count);
        await LoadLinesAsync(_draft!);
    });

    private Task RejectTransferAsync(StockDraftLine line) => RunAsync(async () =>
    {
        string? problem = await Drafts.RejectTransferAsync(line.Id);
        if (problem is not null)
        {
            _error = problem;
        }
        else
        {
            _message = T.Format("Overførslen af {0} er afvist.", line.Name);
        }
        // The draft is reloaded after a rejection and after a reported problem alike.
        await LoadLinesAsync(_draft!);
    });

    private Task RemoveAsync(StockDraftLine line) => RunAsync(async () =>
    {
        await Drafts.RemoveAsync(line.Id);
        await LoadLinesAsync(_draft!);
    });

    private Task AskResetAsync(bool complete)
    {
        // The draft is captured so that the stored preview belongs to the draft that was open when
        // it was asked for.
        StockDraftSummary? draft = _draft;
        return draft is null ? Task.CompletedTask : RunAsync(async () =>
        {
            (DateTimeOffset from, int count) = await Drafts.NotCountedAsync(draft.Id, complete);
            _reset = (complete, from, count);
        });
    }

    private Task ResetAsync()
    {
        StockDraftSummary? draft = _draft;
        (bool? complete, DateTimeOffset from, int count) = _reset ?? default;
        if (draft is null || _reset is null)
        {
            return Task.CompletedTask;
        }
        return RunAsync(async () =>
        {
            _reset = null;
            string? problem = await Drafts.ResetNotCountedAsync(draft.Id, from);
            if (problem is not null)
            {
                _error = problem;
            }
            else
            {
                _message = T.Format("{0} ikke optalte produkter er nulstillet i kladden.", count);
            }
        });
    }

    private Task AskBookAsync()
    {
        StockDraftSummary? draft = _draft;
        return draft is null ? Task.CompletedTask : RunAsync(async () =>
        {
            // Later counts are looked up only for settlement drafts. Other kinds always store 0.
            _laterCounts = draft.DraftKind == StockDraftKind.Settlement
                ? await Drafts.LaterCountsAsync(draft.Id) : 0;
            _bookWarnings = await Drafts.BookingWarningsAsync(draft.Id);
        });
    }

    /// <summary>Bogfører kladden i Sapera (og sletter senere optællinger, hvis der er nogen).</summary>
    private Task BookAsync()
    {
        StockDraftSummary? draft = _draft;
        if (draft is null)
        {
            return Task.CompletedTask;
        }
        return RunAsync(async () =>
        {
            // Whether later counts are deleted depends only on the preview. Without a preview,
            // _laterCounts is 0 and nothing is deleted.
            bool deleteLater = _laterCounts > 0;
            _bookWarnings = null;
            _laterCounts = 0;
            string? problem = await Drafts.BookAsync(draft.Id, deleteLater);
            if (problem is not null)
            {
                _error = problem;
            }
            else
            {
                _message = T.Format("{0} er bogført.", draft.Name);
            }
            // The booked draft is reloaded whatever the outcome, so booked lines show at once.
            await LoadLinesAsync(draft);
        });
    }

    /// <summary>Henter kladdens linjer og opdaterer kladdens antal linjer i listen.</summary>
    private async Task LoadLinesAsync(StockDraftSummary draft)
    {
        // Switching to another draft drops the unsent local lines. Reloading the same draft keeps
        // them.
        if (draft.Id != _draft?.Id)
        {
            _new.Clear();
        }
        _draft = draft;
        var lines = await Drafts.LinesAsync(draft.Id);
        // If another draft was selected while this call was waiting, the result is dropped. For
        // example, opening A and then B before A answers keeps B's lines.
        if (_draft?.Id != draft.Id)
        {
            return;
        }
        _lines = lines;
        // Only the matching list entry gets a new EntriesCount, equal to the number of loaded
        // lines.
        _drafts = _drafts?.Select(it => it.Id == draft.Id ? it with { EntriesCount = _lines.Count } : it).ToList();
    }

    private async Task TryReloadAsync(StockDraftSummary draft)
    {
        // This is used inside RunAsync's catch block, so a failed reload is logged instead of
        // being thrown from there.
        try { await LoadLinesAsync(draft); }
        catch (Exception e) when (e is not OutOfMemoryException) { Errors.Log(e); }
    }

    /// <summary>
    /// Every call sets _busy and clears the messages first. The finally block always resets _busy
    /// and re-renders.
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
        catch (OfflineException)
        {
            // OfflineException is caught before the general handler and gets a fixed text.
            _error = T["Sapera kan ikke nås lige nu. Lagerkladder kræver forbindelse."];
        }
        catch (Exception e) when (e.Message.Contains("StockDraftEntryBookedException", StringComparison.Ordinal))
        {
            // Linjen er allerede bogført i Sapera og kan ikke ændres her.
            _error = T["Linjen er allerede bogført i Sapera og kan ikke ændres eller fjernes."];
            // A booked line is recognised by the exception type name in the message text. The
            // draft is then reloaded so the page shows what the server now holds.
            if (_draft is not null)
            {
                await TryReloadAsync(_draft);
            }
        }
        catch (Exception e) when (e is not OutOfMemoryException)
        {
            // Any other error except OutOfMemoryException is shown through Errors.Report.
            // OutOfMemoryException propagates.
            _error = Errors.Report(e);
        }
        finally
        {
            _busy = false;
            StateHasChanged();
        }
    }

    /// <summary>En vare der lægges i kladden, med antal — og serienumre for en indkøbskladde med SN-styring.</summary>
    private sealed class NewLine(int productId, int? variantId, string name)
    {
        // De valgte serienummervarer og de skrevne serienumre, i rækkefølge.
        private readonly List<int> _picked = [];
        private readonly List<string?> _serialNumbers = [];

        public int ProductId { get; } = productId;
        public int? VariantId { get; } = variantId;
        public string Name { get; } = name;
        /// <summary>
        /// A new line counts one unit. Instance-picking lines override this with 0 when built.
        /// </summary>
        public int Count { get; set; } = 1;
        public decimal CostPrice { get; init; }
        /// <summary>
        /// 25 is used when the product has no VAT rate or could not be looked up.
        /// </summary>
        public decimal VatRate { get; init; } = 25;
        /// <summary>Salgsprisen produktkortet har nu (inkl. moms).</summary>
        public decimal InitialSalesPrice { get; init; }
        /// <summary>Salgsprisen der sendes med linjen.</summary>
        public decimal SalesPrice { get; set; }
        /// <summary>
        /// Any difference counts as a change: 100 set to 99.95 is changed, and setting it back to
        /// 100 makes it unchanged again.
        /// </summary>
        public bool IsPriceChanged => SalesPrice != InitialSalesPrice;
        /// <summary>Serienumrene skrives ét pr. vare (indkøb af serienummervarer).</summary>
        public bool NeedsSerialNumbers { get; init; }
        /// <summary>Serienummervarerne på lager, der kan vælges til linjen.</summary>
        public IReadOnlyList<ProductInstanceOption>? InstanceChoices { get; init; }
        /// <summary>De valgte serienummervarer.</summary>
        public IReadOnlyList<int> Picked => _picked;
        public bool IsPicked(int instanceId) => _picked.Contains(instanceId);

        public void Pick(int instanceId, bool picked)
        {
            // Removing first means no id is ever stored twice. An id picked again moves to the
            // end, and Count always equals the number of picked ids.
            _picked.Remove(instanceId);
            if (picked)
            {
                _picked.Add(instanceId);
            }
            Count = _picked.Count;
        }

        /// <summary>Serienummeret til en given vare i linjen.</summary>
        public string? SerialNumber(int unit) => unit < _serialNumbers.Count ? _serialNumbers[unit] : null;

        /// <summary>Sætter serienummeret til en given vare i linjen (listen udvides efter behov).</summary>
        public void SetSerialNumber(int unit, string? serial)
        {
            // The list is padded with nulls up to the unit: setting unit 2 on an empty list adds
            // three entries and fills the last.
            while (_serialNumbers.Count <= unit)
            {
                _serialNumbers.Add(null);
            }
            // Blank input is stored as null, so it counts as missing in SerialNumbers.
            _serialNumbers[unit] = string.IsNullOrWhiteSpace(serial) ? null : serial.Trim();
        }

        /// <summary>Alle vareenhedernes serienumre (trimmet); null ved et manglende eller dubleret nummer.</summary>
        public IReadOnlyList<string>? SerialNumbers()
        {
            // Only the first Count units are checked, so numbers typed for units beyond a lowered
            // count are ignored. A count of 0 gives an empty list, not null.
            List<string?> values = [.. Enumerable.Range(0, Count).Select(SerialNumber)];
            // Duplicates are found ignoring case, so "ab1" and "AB1" together make the result
            // null.
            return values.All(it => it is not null) && values.Distinct(OrdinalIgnoreCase).Count() == values.Count
                ? [.. values.OfType<string>()] : null;
        }

        /// <summary>Dækningsbidrag (db) på linjen: salgsprisens afstand til kostprisen ekskl. moms.</summary>
        public Margin Margin => new(CostPrice, SalesPrice, VatRate);
    }

    /// <summary>En linje med ændret pris (skal den også opdateres på produktkortet?).</summary>
    private sealed class PriceUpdate(NewLine line)
    {
        public NewLine Line { get; } = line;
        /// <summary>
        /// Set in SendOrAskAsync, and only lines whose Apply stays true are written to the product
        /// card.
        /// </summary>
        public bool Apply { get; set; }
    }

    /// <summary>Redigering af serienumrene på en kladdelinje: én nummerboks pr. vare.</summary>
    private sealed record SerialsEdit(int LineId)
    {
        /// <summary>Instansens id → det nye serienummer.</summary>
        public Dictionary<int, string> Values { get; } = [];
    }
}
