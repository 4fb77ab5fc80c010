/*
 * Shows SMS rows in the shared data grid under the name "SmsMessages". The four columns are built
 * once at initialization and the same array is passed on every render. Every row gets one CSS
 * class, taken from RowClass.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Qualara.PointOfSale.OfflinePos.App.Components.Grid;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

public class SmsGrid : ComponentBase
{
    private static readonly CultureInfo Danish = CultureInfo.GetCultureInfo("da-DK");
    [Inject] private UiErrors Errors { get; set; } = default!;
    [Inject] private Store.Localization.Texts T { get; set; } = default!;
    [Parameter, EditorRequired] public IReadOnlyList<SmsRow> Rows { get; set; } = Array.Empty<SmsRow>();
    [Parameter] public string RowClass { get; set; } = "customer-sms";
    private IReadOnlyList<GridColumn<SmsRow>> _columns = Array.Empty<GridColumn<SmsRow>>();

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<DataGrid<SmsRow>>(0);
        builder.AddComponentParameter(1, "Name", "SmsMessages");
        builder.AddComponentParameter(2, "Columns", _columns);
        builder.AddComponentParameter(3, "Rows", Rows);
        // The grid expects a function per row, but this one ignores its row, so all rows get the
        // same class. RowClass is read at each call, so a changed parameter applies on the next
        // render.
        builder.AddComponentParameter(4, "RowClass", new Func<SmsRow, string>(_ => RowClass));
        builder.CloseComponent();
    }

    /// <summary>
    /// Captions are looked up in T only here, so they keep the text from first initialization. The
    /// sent column shows local time as day-month-year with a 24-hour clock, while its date-range
    /// filter uses the raw CreatedAt. A null phone shows as an empty cell.
    /// </summary>
    protected override void OnInitialized() => _columns = new GridColumn<SmsRow>[]
    {
        new() { Key = "CreatedAt", Caption = T["Sendt"], Filter = GridFilterKind.DateRange,
           Text = it => it.CreatedAt.ToLocalTime().ToString("dd-MM-yyyy HH:mm", Danish),
           Date = it => it.CreatedAt },
        new() { Key = "FullPhoneNumber", Caption = T["Telefon"], Text = it => it.Phone ?? "" },
        new() { Key = "Text", Caption = T["Tekst"], Text = it => it.Text },
        new() { Key = "SmsStatus", Caption = T["Status"], Filter = GridFilterKind.Options, Text = it => it.Status },
    };
}
