/*
 * Shows one product's stock per store and location as a grid with summed count columns.
 * OnInitializedAsync builds the columns and loads the rows once, so later parameter changes do not
 * reload them. A failed load leaves an empty row list and an error message, and rendering then
 * shows the message above an empty grid.
 */
using System.Globalization;
using Qualara.PointOfSale.OfflinePos.App.Components.Grid;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>Vareinfo-kortets lagerstatus: én række pr. butik (og lokation), så personalet kan
/// se, hvor mange der er i butikken og lige nu til salg.</summary>
public class ProductStockSummaryTab : ComponentBase
{
    private static readonly CultureInfo Danish = CultureInfo.GetCultureInfo("da-DK");

    [Inject] private ProductCards Cards { get; set; } = default!;
    /// <summary>Butiksnavnene efter butikkens id.</summary>
    [Parameter] public IReadOnlyDictionary<int, string> Stores { get; set; } = new Dictionary<int, string>();
    [Inject] private UiErrors Errors { get; set; } = default!;
    [Inject] private Texts T { get; set; } = default!;
    [Parameter, EditorRequired] public int ProductId { get; set; }

    private IReadOnlyList<GridColumn<StockSummaryRow>> _columns = [];
    private IReadOnlyList<StockSummaryRow>? _rows;
    private string? _error;

    protected override async Task OnInitializedAsync()
    {
        _columns =
        [
            new GridColumn<StockSummaryRow>
            {
                // A store id missing from Stores shows as its number, so id 7 with no entry reads
                // "7". Stores is read when the cell renders, so a newer dictionary is picked up.
                Key = "OrganizationalUnitId", Caption = T["Butik"], Filter = GridFilterKind.Options,
                Text = it => Stores.GetValueOrDefault(it.OrganizationalUnitId)
                             ?? it.OrganizationalUnitId.ToString(CultureInfo.InvariantCulture),
            },
            new GridColumn<StockSummaryRow>
            {
                Key = "ProductLocation", Caption = T["Lokation"], Filter = GridFilterKind.Options,
                Text = it => it.Location ?? "",
            },
            Count("AvailableCount", Texts.K("Disponibel"), it => it.Available),
            Count("StockCount", Texts.K("På lager"), it => it.InStock),
            Count("AddedCount", Texts.K("Tilgang"), it => it.Added),
            Count("SubtractedCount", Texts.K("Afgang"), it => it.Subtracted),
            Count("ReservedCount", Texts.K("Reserveret"), it => it.Reserved),
        ];

        try
        {
            _rows = await Cards.StockSummaryAsync(ProductId);
        }
        catch (Exception e) when (e is not OutOfMemoryException)
        {
            // OfflineException gets a fixed text and is not reported. Other failures go to
            // Errors.Report, which supplies the message.
            _error = e is OfflineException ? T["Sapera kan ikke nås lige nu."] : Errors.Report(e, nameof(OnInitializedAsync));
            // An empty list rather than null moves rendering past the loading text to the grid.
            _rows = [];
        }

        // The local function is usable above its declaration. Each count column formats with
        // "0.##" in da-DK and sums its raw values in the footer.
        GridColumn<StockSummaryRow> Count(string key, string caption, Func<StockSummaryRow, decimal> count) => new()
        {
            Key = key, Caption = T[caption], Filter = GridFilterKind.NumberRange,
            Text = it => count(it).ToString("0.##", Danish), Number = it => count(it), Sum = true, SumFormat = "0.##",
        };
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // This check is not chained to the row checks, so an error paragraph and the grid can both
        // render.
        if (_error is not null)
        {
            builder.OpenElement(0, "p"); builder.AddAttribute(1, "class", "pos-error"); builder.AddContent(2, _error); builder.CloseElement();
        }
        if (_rows is null)
        {
            builder.OpenElement(3, "p"); builder.AddAttribute(4, "class", "pos-muted"); builder.AddContent(5, T["Henter …"]); builder.CloseElement();
        }
        else
        {
            builder.OpenComponent<DataGrid<StockSummaryRow>>(6);
            builder.AddComponentParameter(7, nameof(DataGrid<StockSummaryRow>.Name), "ProductStockSummary");
            builder.AddComponentParameter(8, nameof(DataGrid<StockSummaryRow>.Columns), _columns);
            builder.AddComponentParameter(9, nameof(DataGrid<StockSummaryRow>.Rows), _rows);
            // Every row gets the same CSS class.
            builder.AddComponentParameter(10, nameof(DataGrid<StockSummaryRow>.RowClass), (Func<StockSummaryRow, string?>)(_ => "product-stock-summary-row"));
            builder.CloseComponent();
        }
    }
}
