/*
 * Shows inventory claims in a DataGrid, passing a fixed list name, the columns, the rows, shared
 * quick filters and the saving and completeness flags. OnInitializedAsync first builds the
 * columns, then loads the stored state for the same list name and turns it into quick filters with
 * those columns and today's local date, so the columns must exist before that call. If loading
 * fails, the error is logged and the grid renders with no shared filters.
 */
using Qualara.PointOfSale.OfflinePos.App.Components.Grid;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>Grid over lagerreklamationer med delte hurtigfiltre, der gemmes i Sapera.</summary>
public class InventoryClaimGrid : ComponentBase
{
    /// <summary>
    /// Used both as the grid's name and as the key for loading stored state, which keeps the two
    /// matched.
    /// </summary>
    private const string ListName = "InventoryClaimList";
    private IReadOnlyList<GridColumn<InventoryClaimRow>> _columns = Array.Empty<GridColumn<InventoryClaimRow>>();
    /// <summary>
    /// Stays empty if loading the stored state throws.
    /// </summary>
    private IReadOnlyList<GridQuickFilter> _shared = Array.Empty<GridQuickFilter>();

    private static readonly System.Globalization.CultureInfo Danish = System.Globalization.CultureInfo.GetCultureInfo("da-DK");

    [Inject] private TimeProvider Time { get; set; } = null!;
    [Inject] private SaperaListStates ListStates { get; set; } = null!;
    [Inject] private UiErrors Errors { get; set; } = null!;
    [Inject] private Texts T { get; set; } = null!;

    [Parameter, EditorRequired] public IReadOnlyList<InventoryClaimRow> Rows { get; set; } = Array.Empty<InventoryClaimRow>();
    /// <summary>
    /// Defaults to true and goes to the grid unchanged.
    /// </summary>
    [Parameter] public bool IsComplete { get; set; } = true;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<DataGrid<InventoryClaimRow>>(0);
        builder.AddComponentParameter(1, "Name", ListName);
        builder.AddComponentParameter(2, "Columns", _columns);
        builder.AddComponentParameter(3, "Rows", Rows);
        builder.AddComponentParameter(4, "SharedQuickFilters", _shared);
        // Always true for this grid, unlike the interest grid, which sets no such flag.
        builder.AddComponentParameter(5, "SavesToSapera", true);
        builder.AddComponentParameter(6, "IsComplete", IsComplete);
        builder.AddComponentParameter(7, "RowClass", (Func<InventoryClaimRow, string>)(_ => "inventory-claim-row"));
        builder.CloseComponent();
    }

    protected override async Task OnInitializedAsync()
    {
        // Quantity uses "0.##", so 2.50 shows as "2,5" and 3 as "3". A null CostPrice gives blank
        // text and a null Number. Null product, variant, serial, source and customer fields show
        // as empty strings.
        _columns = new[]
        {
            new GridColumn<InventoryClaimRow>
            {
                // No culture is passed here, so the ':' time separator in the format follows the
                // current culture.
                Key = "CreatedAt",
                Caption = T["Oprettet"],
                Filter = GridFilterKind.DateRange,
                Text = it => it.CreatedAt.ToLocalTime().ToString("dd-MM-yyyy HH:mm"),
                Date = it => it.CreatedAt
            },
            new GridColumn<InventoryClaimRow>
            {
                Key = "OrganizationalUnit",
                Caption = T["Afdeling"],
                Filter = GridFilterKind.Options,
                Text = it => it.Store
            },
            new GridColumn<InventoryClaimRow> { Key = "ProductIdentifier", Caption = T["Produktnr."], Text = it => it.ProductIdentifier ?? "" },
            new GridColumn<InventoryClaimRow> { Key = "ProductName", Caption = T["Produkt"], Text = it => it.ProductName ?? "" },
            new GridColumn<InventoryClaimRow> { Key = "ProductVariantDisplayName", Caption = T["Variant"], Text = it => it.Variant ?? "", InitiallyHidden = true },
            new GridColumn<InventoryClaimRow> { Key = "ProductInstanceSerialNumber", Caption = T["Serienr."], Text = it => it.SerialNumber ?? "", InitiallyHidden = true },
            new GridColumn<InventoryClaimRow> { Key = "ReasonText", Caption = T["Årsag"], Text = it => it.Reason },
            new GridColumn<InventoryClaimRow> { Key = "Quantity", Caption = T["Antal"], Filter = GridFilterKind.NumberRange, Text = it => it.Quantity.ToString("0.##", Danish), Number = it => it.Quantity, Sum = true },
            new GridColumn<InventoryClaimRow> { Key = "SalesPrice", Caption = T["Salgspris"], Filter = GridFilterKind.NumberRange, Text = it => it.SalesPrice.ToString("N2", Danish), Number = it => it.SalesPrice, Sum = true },
            new GridColumn<InventoryClaimRow> { Key = "CostPrice", Caption = T["Kostpris"], Filter = GridFilterKind.NumberRange, Text = it => it.CostPrice?.ToString("N2", Danish) ?? "", Number = it => it.CostPrice, Sum = true, InitiallyHidden = true },
            new GridColumn<InventoryClaimRow> { Key = "SourceType", Caption = T["Kilde"], Filter = GridFilterKind.Options, Text = it => it.Source },
            new GridColumn<InventoryClaimRow> { Key = "SourceIdentifier", Caption = T["Kildenr."], Text = it => it.SourceIdentifier ?? "" },
            new GridColumn<InventoryClaimRow> { Key = "OwnerDisplayName", Caption = T["Kunde"], Text = it => it.Customer ?? "" }
        };
        // While the load is awaited, Blazor can render once with empty shared filters, then
        // renders again once the method completes.
        try
        {
            // Date drops the time of day from the local now, giving today's date at midnight.
            _shared = (await ListStates.ForListAsync(ListName)).ToQuickFilters(_columns, Time.GetLocalNow().Date);
        }
        catch (Exception ex) when (ex is not OutOfMemoryException)
        {
            // Every exception except OutOfMemoryException is logged here and initialization still
            // completes, so the columns built above stay in place.
            Errors.Log(ex);
        }
    }
}
