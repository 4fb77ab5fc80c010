/*
 * Shows the stock movements for one product, optionally narrowed to one instance, or for
 * everything tied to a customer or supplier, as a sortable, filterable grid. The column set is
 * built once at initialization, and the product column is added only for the customer and supplier
 * lists. Each time parameters change, the scope key is compared with the last load and the history
 * is fetched again only when the key differs. Rendering picks one state: the error, the loading
 * text, the empty text or the grid.
 */
using System.Globalization;
using Qualara.PointOfSale.OfflinePos.App.Components.Grid;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>Lagerarkivet for ét produkt (eller samlet for en kunde eller leverandør): én række pr. lagerpostering.</summary>
public class ProductStockHistoryTab : ComponentBase
{
    private static readonly CultureInfo Danish = CultureInfo.GetCultureInfo("da-DK");

    [Inject] private ProductStockHistory History { get; set; } = default!;
    [Inject] private UiErrors Errors { get; set; } = default!;
    [Inject] private Texts T { get; set; } = default!;

    [Parameter] public int ProductId { get; set; }

    private IReadOnlyList<GridColumn<StockMovement>> _columns = [];

    protected override void OnInitialized()
    {
        // CustomerId and SupplierId are read only here, so a later change of scope refetches rows
        // but keeps this column set.
        GridColumn<StockMovement>[] leading = CustomerId is not null || SupplierId is not null
            ? [new GridColumn<StockMovement> { Key = "ProductDisplayName", Caption = T["Produkt"], Text = it => it.Product ?? "" }]
            : [];
        _columns =
        [
            .. leading,
            new GridColumn<StockMovement>
            {
                Key = "StockDate", Caption = T["Lagerdato"], Filter = GridFilterKind.DateRange,
                Text = it => it.StockDate.ToLocalTime().ToString("dd-MM-yyyy HH:mm", Danish),
                Date = it => it.StockDate,
            },
            // Valgbar som en kolonne i selve posteringslisten — der er ikke et separat
            // filter over tabellen her.
            new GridColumn<StockMovement>
            {
                Key = "OrganizationalUnit", Caption = T["Butik"], Filter = GridFilterKind.Options,
                Text = it => it.Store,
            },
            new GridColumn<StockMovement>
            {
                Key = "SourceType", Caption = T["Kilde"], Filter = GridFilterKind.Options,
                Option = it => it.Source.Split(' ')[0],
                Text = it => it.Source,
            },
            new GridColumn<StockMovement> { Key = "Description", Caption = T["Beskrivelse"], Text = it => it.Description ?? "" },
            new GridColumn<StockMovement>
            {
                Key = "InventoryEntryKind", Caption = T["Type"], Filter = GridFilterKind.Options,
                Text = it => it.IsStock ? T["Lager"] : T["Ikke-lager"], InitiallyHidden = true,
            },
            new GridColumn<StockMovement>
            {
                Key = "Count", Caption = T["Antal"], Filter = GridFilterKind.NumberRange,
                Text = it => it.Count.ToString("0.##", Danish), Number = it => it.Count, Sum = true, SumFormat = "0.##",
            },
            Number("CostPrice", T["Kostpris"], it => it.CostPrice, sum: false),
            Number("CostAmount", T["Kostbeløb"], it => it.CostAmount),
            Number("SalesAmount", T["Salgsbeløb"], it => it.SalesAmount),
            Number("DbAmount", T["DB"], it => it.Margin),
        ];

        // The local function is usable above its declaration. "N2" in da-DK renders 1234.5 as
        // "1.234,50", while the filter and footer sum work on the raw decimal.
        GridColumn<StockMovement> Number(string key, string caption, Func<StockMovement, decimal> value, bool sum = true) => new()
        {
            Key = key, Caption = caption, Filter = GridFilterKind.NumberRange,
            Text = it => value(it).ToString("N2", Danish), Number = it => value(it), Sum = sum,
        };
    }

    [Parameter] public int? InstanceId { get; set; }

    /// <summary>Sammenlagt på <em>kunde</em>: alle kundens lagerposteringer i én liste
    /// (<see cref="ProductStockHistory.ForCustomerAsync"/>).</summary>
    [Parameter] public int? CustomerId { get; set; }

    /// <summary>Sammenlagt på <em>leverandør</em>: alle leverandørens lagerposteringer i én liste
    /// (<see cref="ProductStockHistory.ForSupplierAsync"/>).</summary>
    [Parameter] public int? SupplierId { get; set; }

    /// <summary>Navnet på listen efter afgrænsningen (kunde, leverandør, individ eller produkt),
    /// så valgte kolonner og sortering gemmes pr. liste (se <see cref="RelatedLists"/>).</summary>
    private string ListName => RelatedLists.Name(CustomerId is not null ? "actorCustomer"
        : SupplierId is not null ? "actorSupplier"
        : InstanceId is not null ? "productInstance" : "product", "ProductStockTransactionsList");

    /// <summary>Sammenligningsnøglen: samme produkt + samme individ + samme kunde + samme leverandør
    /// → ikke genhent.</summary>
    private (int? customer, int? supplier, int instance)? _loadedFor;
    private IReadOnlyList<StockMovement>? _movements;
    private string? _error;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "product-history");
        if (_error is not null)
        {
            builder.OpenElement(2, "p"); builder.AddAttribute(3, "class", "pos-error"); builder.AddContent(4, _error); builder.CloseElement();
        }
        else if (_movements is null)
        {
            builder.OpenElement(5, "p"); builder.AddAttribute(6, "class", "pos-muted"); builder.AddContent(7, T["Henter lagerarkiv …"]); builder.CloseElement();
        }
        else if (_movements.Count == 0)
        {
            builder.OpenElement(8, "p");
            builder.AddAttribute(9, "class", "pos-muted");
            builder.AddContent(10, CustomerId is not null || SupplierId is not null
                ? T["Ingen lagerposteringer."]
                : T["Produktet har ingen lagerbevægelser."]);
            builder.CloseElement();
        }
        else
        {
            builder.OpenComponent<DataGrid<StockMovement>>(11);
            builder.AddComponentParameter(12, nameof(DataGrid<StockMovement>.Name), ListName);
            builder.AddComponentParameter(13, nameof(DataGrid<StockMovement>.Columns), _columns);
            builder.AddComponentParameter(14, nameof(DataGrid<StockMovement>.Rows), _movements);
            // Below 300 rows the grid is told it has every row. 299 rows gives true, and 300 or
            // more gives false.
            builder.AddComponentParameter(15, nameof(DataGrid<StockMovement>.IsComplete), _movements.Count < 300);
            builder.CloseComponent();
        }
        builder.CloseElement();
    }

    protected override async Task OnParametersSetAsync()
    {
        // When there is no instance, the product id fills the third slot of the key.
        var current = (CustomerId, SupplierId, InstanceId ?? ProductId);
        if (_loadedFor is not null
            && _loadedFor.Value.customer == current.Item1
            && _loadedFor.Value.supplier == current.Item2
            && _loadedFor.Value.instance == current.Item3)
            return;
        _loadedFor = current;
        // Cleared before the await so the loading text renders while the new scope is fetched.
        _movements = null;
        _error = null;
        try
        {
            // Customer wins over supplier, and either wins over the product and instance lookup.
            _movements = CustomerId is { } customer
                ? await History.ForCustomerAsync(customer)
                : SupplierId is { } supplier
                    ? await History.ForSupplierAsync(supplier)
                    : await History.LoadAsync(ProductId, InstanceId);
        }
        catch (Exception e) when (e is not OutOfMemoryException)
        {
            // The returned message is shown in place of the grid, and _movements stays null.
            _error = Errors.Report(e, nameof(OnParametersSetAsync));
        }
    }
}
