/*
 * Shows one customer's interest records in a single DataGrid, passing it a fixed name, a column
 * set, the Rows parameter and a row class. OnInitialized builds the columns once, and
 * BuildRenderTree hands that same list to the grid on every render. Each column pairs a key and
 * caption with a display formatter, and date and number columns also expose the raw value.
 */
using Qualara.PointOfSale.OfflinePos.App.Bookkeeping;
using Qualara.PointOfSale.OfflinePos.App.Components.Grid;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>Renteoverblik pr. opskrivningsperiode for en enkelt kunde.</summary>
public class InterestHistoryGrid : ComponentBase
{
    /// <summary>
    /// Empty until OnInitialized replaces it, so the grid never gets a null column list.
    /// </summary>
    private IReadOnlyList<GridColumn<InterestRecord>> _columns = Array.Empty<GridColumn<InterestRecord>>();

    /// <summary>
    /// With da-DK, "N2" turns 1234.5 into "1.234,50": a period for grouping and a comma for
    /// decimals.
    /// </summary>
    private static readonly System.Globalization.CultureInfo Danish = System.Globalization.CultureInfo.GetCultureInfo("da-DK");

    [Inject] private UiErrors Errors { get; set; } = null!;
    [Inject] private Texts T { get; set; } = null!;

    [Parameter, EditorRequired] public IReadOnlyList<InterestRecord> Rows { get; set; } = Array.Empty<InterestRecord>();

    /// <summary>
    /// Sequence numbers are fixed constants, as the render tree diff expects, and RowClass gives
    /// every row the same CSS class.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<DataGrid<InterestRecord>>(0);
        builder.AddComponentParameter(1, "Name", "CustomerInterest");
        builder.AddComponentParameter(2, "Columns", _columns);
        builder.AddComponentParameter(3, "Rows", Rows);
        builder.AddComponentParameter(4, "RowClass", (Func<InterestRecord, string>)(_ => "customer-interest"));
        builder.CloseComponent();
    }

    protected override void OnInitialized()
    {
        // Null Description and InterestAppendixNo show as an empty string, and Aggregated shows
        // blank text for false rows while Flag keeps the boolean.
        _columns = new[]
        {
            new GridColumn<InterestRecord>
            {
                // The text converts PeriodEnd to local time before formatting, but Date passes the
                // unconverted value.
                Key = "InterestPeriodEndDate",
                Caption = T["Periode til"],
                Filter = GridFilterKind.DateRange,
                Text = it => it.PeriodEnd.ToLocalTime().ToString("dd-MM-yyyy", Danish),
                Date = it => it.PeriodEnd
            },
            new GridColumn<InterestRecord> { Key = "AppendixNo", Caption = T["Bilag"], Text = it => it.AppendixNo.ToString(System.Globalization.CultureInfo.InvariantCulture) },
            new GridColumn<InterestRecord> { Key = "Description", Caption = T["Tekst"], Text = it => it.Description ?? "", InitiallyHidden = true },
            new GridColumn<InterestRecord> { Key = "RemainingAmount", Caption = T["Restbeløb"], Filter = GridFilterKind.NumberRange, Text = it => it.Remaining.ToString("N2", Danish), Number = it => it.Remaining },
            new GridColumn<InterestRecord> { Key = "InterestRate", Caption = T["Rentesats %"], Text = it => it.Rate.ToString("N2", Danish), Number = it => it.Rate },
            new GridColumn<InterestRecord> { Key = "InterestAmount", Caption = T["Rente"], Filter = GridFilterKind.NumberRange, Text = it => it.Amount.ToString("N2", Danish), Number = it => it.Amount, Sum = true },
            new GridColumn<InterestRecord> { Key = "InterestAppendixNo", Caption = T["Rentebilag"], Text = it => it.InterestAppendixNo?.ToString(System.Globalization.CultureInfo.InvariantCulture) ?? "" },
            new GridColumn<InterestRecord> { Key = "IsAggregated", Caption = T["Samlet"], Filter = GridFilterKind.YesNo, Text = it => it.Aggregated ? T["Ja"] : "", Flag = it => it.Aggregated, InitiallyHidden = true }
        };
    }
}
