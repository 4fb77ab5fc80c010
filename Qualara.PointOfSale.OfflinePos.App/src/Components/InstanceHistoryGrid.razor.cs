/*
 * Shows one serial number's history as a read-only grid. OnInitialized builds the column
 * definitions once, and each render passes them with the caller's Rows to the shared DataGrid
 * under a fixed list name. Dates show in local time and prices with two decimals, both in Danish
 * format, and missing values show as empty cells.
 */
using System.Globalization;
using Qualara.PointOfSale.OfflinePos.App.Components.Grid;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// A serial number's history in the shared grid: the date, the event, the owner at
/// the time, and the sales and cost price. Read-only.
/// </summary>
public class InstanceHistoryGrid : ComponentBase
{
    /// <summary>
    /// Stays empty until OnInitialized fills it, which Blazor runs before the first render.
    /// </summary>
    private IReadOnlyList<GridColumn<InstanceHistoryItem>> _columns = [];

    [Inject]
    private UiErrors Errors { get; set; } = null!;
    [Inject]
    private Texts T { get; set; } = null!;

    /// <summary>
    /// The parent supplies the rows; they are shown as given, and nothing is fetched here.
    /// </summary>
    [Parameter, EditorRequired]
    public IReadOnlyList<InstanceHistoryItem> Rows { get; set; } = [];

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<DataGrid<InstanceHistoryItem>>(0);
        builder.AddComponentParameter(1, "Name", "ProductInstanceHistory");
        builder.AddComponentParameter(2, "Columns", _columns);
        builder.AddComponentParameter(3, "Rows", Rows);
        // The cast gives the lambda a delegate type, since the parameter value is passed as an
        // object.
        builder.AddComponentParameter(4, "RowClass", (Func<InstanceHistoryItem, string>)(_ => "instance-history"));
        builder.CloseComponent();
    }

    protected override void OnInitialized()
    {
        _columns =
        [
            new GridColumn<InstanceHistoryItem>
            {
                Key = "At",
                Caption = T["Dato"],
                Filter = GridFilterKind.DateRange,
                Text = it => it.At?.ToLocalTime().ToString("dd-MM-yyyy", Danish) ?? "",
                Date = it => it.At,
            }
            ,
            new GridColumn<InstanceHistoryItem>
            {
                Key = "Kind",
                Caption = T["Hændelse"],
                Filter = GridFilterKind.Options,
                Text = it => it.Kind,
            },
            new GridColumn<InstanceHistoryItem> { Key = "Owner", Caption = T["Ejer"], Text = it => it.Owner ?? "" },
            new GridColumn<InstanceHistoryItem>
            {
                Key = "SalesPrice",
                Caption = T["Salgspris"],
                Text = it => it.SalesPrice?.ToString("N2", Danish) ?? "",
                Number = it => it.SalesPrice,
            },
            new GridColumn<InstanceHistoryItem>
            {
                Key = "CostPrice",
                Caption = T["Kostpris"],
                Text = it => it.CostPrice?.ToString("N2", Danish) ?? "",
                Number = it => it.CostPrice,
            },
        ];
    }

    /// <summary>
    /// Fetched once and shared by every column formatter, so "N2" turns 1234.5 into "1.234,50".
    /// </summary>
    private static readonly CultureInfo Danish = CultureInfo.GetCultureInfo("da-DK");
}
