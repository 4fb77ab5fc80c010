/*
 * Renders the given shipment rows through the shared DataGrid under the grid name
 * "SalesOrderShipments", with columns for send time, shipping method and weight. The column
 * definitions are built once on initialization because their captions come from the injected
 * texts. Rows is passed through on every render.
 */
using System.Globalization;
using Qualara.PointOfSale.OfflinePos.App.Components.Grid;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>The shipments of the open sales order as a grid — freight size (Vægt) among the columns.</summary>
public class ShipmentGrid : ComponentBase
{
    private static readonly CultureInfo Danish = CultureInfo.GetCultureInfo("da-DK");

    [Inject] private UiErrors Errors { get; set; } = default!;
    [Inject] private Texts T { get; set; } = default!;

    [Parameter, EditorRequired] public IReadOnlyList<ShipmentRow> Rows { get; set; } = [];

    /// <summary>
    /// Empty until OnInitialized runs, which happens before the first render.
    /// </summary>
    private IReadOnlyList<GridColumn<ShipmentRow>> _columns = [];

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<DataGrid<ShipmentRow>>(0);
        builder.AddComponentParameter(1, "Name", "SalesOrderShipments");
        builder.AddComponentParameter(2, "Columns", _columns);
        builder.AddComponentParameter(3, "Rows", Rows);
        // Every row gets the same CSS class.
        builder.AddComponentParameter(4, "RowClass", new Func<ShipmentRow, string>(_ => "order-shipment"));
        builder.CloseComponent();
    }

    /// <summary>
    /// A missing method or weight renders as empty text, and only the first two columns get a
    /// filter.
    /// </summary>
    protected override void OnInitialized()
        => _columns =
        [
            new GridColumn<ShipmentRow>
            {
                // Text shows the local time to the minute, while Date hands the raw value to the
                // date-range filter.
                Key = "CreatedAt",
                Caption = T["Afsendt"],
                Filter = GridFilterKind.DateRange,
                Text = it => it.CreatedAt.ToLocalTime().ToString("dd-MM-yyyy HH:mm", Danish),
                Date = it => it.CreatedAt,
            },
            new GridColumn<ShipmentRow> { Key = "ShippingMethod", Caption = T["Forsendelsesmetode"], Filter = GridFilterKind.Options, Text = it => it.Method ?? "" },
            new GridColumn<ShipmentRow> { Key = "Weight", Caption = T["Vægt"], Text = it => it.Weight ?? "" },
        ];
}
