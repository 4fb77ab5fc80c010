using Qualara.PointOfSale.OfflinePos.App.Components.Grid;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Globalization = System.Globalization;
using Microsoft.AspNetCore.Components;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// Produkttabellen — fanens resultat i et grid med de faste søjler (nummer, navn,
/// kategori, salgspris, tilgængelighed) og en søjle for hver produktattribut.
/// </summary>
public partial class ProductTable
{
    /// <summary>
    /// Fixed culture so prices and stock format the same regardless of the device culture, for
    /// example 1234.5 as "1.234,50".
    /// </summary>
    private static readonly Globalization.CultureInfo Danish
        = Globalization.CultureInfo.GetCultureInfo("da-DK");

    [Inject] UiStall             Stall          { get; set; } = null!;
    [Inject] TimeProvider        Time           { get; set; } = null!;
    [Inject] SaperaListStates    ListStates     { get; set; } = null!;
    [Inject] TableColumns        Columns        { get; set; } = null!;
    [Inject] SnapshotCatalog     Catalog        { get; set; } = null!;
    [Inject] UiErrors            Errors         { get; set; } = null!;
    [Inject] Texts               T              { get; set; } = null!;

    /// <summary>
    /// Starts empty so Extras returns the default before the first load.
    /// </summary>
    private IReadOnlyDictionary<int, ProductTableExtras> _extras
        = new Dictionary<int, ProductTableExtras>();

    /// <summary>Rækkerne der vises i fanen.</summary>
    [Parameter, EditorRequired] public IReadOnlyList<ProductHit> Hits { get; set; } = [];
    [Parameter, EditorRequired] public int                       TabId { get; set; }

    /// <summary>Et klik på en række.</summary>
    [Parameter, EditorRequired] public EventCallback<ProductHit> OnChoose { get; set; }

    /// <summary>Tryk og hold på en række.</summary>
    [Parameter, EditorRequired] public EventCallback<ProductHit> OnLongPress { get; set; }

    private IReadOnlyList<GridColumn<ProductHit>> _columns = [];

    /// <summary>
    /// Genskabt for hver fane — gridets starttilstand med de søjler fanen viser.
    /// </summary>
    private GridState? _initial;
    private IReadOnlyList<ProductHit>? _extrasFor;
    private IReadOnlyList<GridQuickFilter> _shared = [];

    /// <summary>Fanen som søjler og filtre sidst blev hentet for.</summary>
    private int? _loadedTab;

    /// <summary>
    /// Listens navn: fane nr. n hedder <c>ProductGridViewDashboardTab{n}</c>.
    /// </summary>
    private string GridName =>
        $"ProductGridViewDashboardTab{TabId}";

    /// <summary>
    /// Rækkens ekstra produktdata (kategori, minimumsbeholdning) — slås op i det
    /// der er hentet for de aktuelle rækker.
    /// </summary>
    private ProductTableExtras Extras(ProductHit hit) =>
        _extras.GetValueOrDefault(hit.ProductId);

    protected override async Task OnParametersSetAsync()
    {
        // Ekstra produktdata hentes igen, når rækkerne er nye.
        if (!ReferenceEquals(_extrasFor, Hits))
        {
            _extrasFor = Hits;
            _extras    = Catalog.TableExtras(Hits.Select(it => it.ProductId).ToList());
        }

        // Søjler og filtre kun når fanen faktisk skiftes.
        if (_loadedTab == TabId)
            return;

        // Recorded before the awaits so a parameter update arriving mid-load for the same tab does
        // not load twice.
        _loadedTab = TabId;

        // Columns are built before the saved column list is filtered, because only their keys are
        // accepted.
        _columns = CreateColumns(Catalog.ProductAttributes());

        // Kun de søjler der findes her.
        var known = _columns.Select(it => it.Key).ToHashSet();
        // Saved column keys that no longer exist, for example a removed attribute, are dropped so
        // the grid never gets an unknown key.
        var shown = (await Columns.ForTabAsync(TabId)).Where(known.Contains).ToList();
        var states = await ListStates.ForListAsync(GridName);

        _shared =
        [
            ..states.ToQuickFilters(_columns, Time.GetLocalNow().Date)
        ];

        // Assigned last: the markup renders the grid only once this is set, so it never shows with
        // columns but no state.
        _initial = new GridState { Columns = shown };
    }

    /// <summary>
    /// Fanens søjler — de faste produktsøjler efterfulgt af en søjle for hver
    /// produktattribut.
    /// </summary>
    private IReadOnlyList<GridColumn<ProductHit>>
        CreateColumns(IReadOnlyList<ProductAttributeInfo> attributes) =>
    [
        new()
        {
            // Keys match the saved column and list-state names, so renaming one loses the saved
            // layout for that column.
            Key     = "ProductIdentifier",
            Caption = T["Nummer"],
            Text    = it => it.Identifier ?? ""
        },
        new()
        {
            Key     = "DisplayName",
            Caption = T["Navn"],
            Text    = it => it.VariantName is { } variantName
                ? $"{it.Name} · {variantName}"
                : it.Name
        },
        new()
        {
            Key     = "CategoryDisplayName",
            Caption = T["Produktkategori"],
            Filter  = GridFilterKind.Options,
            Text    = it => Extras(it)?.Category ?? ""
        },
        new()
        {
            Key     = "CurrentSalesPrice",
            Caption = T["Salgspris"],
            Filter  = GridFilterKind.NumberRange,
            Text    = it => it.Price?.ToString("N2", Danish) ?? "",
            Number  = it => it.Price
        },
        // Lagerbeholdningen; null regnes som intet på lager.
        new()
        {
            Key     = "Availability",
            Caption = T["Tilgængelig"],
            Filter  = GridFilterKind.YesNo,
            YesNo   = new(Texts.K("Tilgængelig"), Texts.K("Ikke på lager")),
            Text    = it => (it.Stock ?? 0).ToString("0.##", Danish),
            Number  = it => it.Stock ?? 0,
            Flag    = it => (it.Stock ?? 0) > 0,
            Status  = it => it.Stock.Level(Extras(it)?.MinQuantity).Mark()
        },
        ..attributes.Select(it =>
            it.ToGridColumn(Extras))
    ];
}
