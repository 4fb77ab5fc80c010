/*
 * Renders the sent-mail rows in a DataGrid whose state is saved to Sapera, and marks failed rows
 * with an extra CSS class. The columns are built on initialization. The stored state for the same
 * list name is then turned into shared quick filters. If that lookup fails, the error is logged
 * and the grid runs without them.
 */
using Qualara.PointOfSale.OfflinePos.App.Components.Grid;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using System.Globalization;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

// The sent e-mail list: the subject, the recipients, when it went out, its status and a failure's message.
// The grid's state is saved to Sapera.
public class SentMailGrid : ComponentBase
{
    [Inject] TimeProvider Time { get; set; } = null!;
    [Inject] SaperaListStates ListStates { get; set; } = null!;
    [Inject] UiErrors Errors { get; set; } = null!;
    [Inject] Texts T { get; set; } = null!;

    [Parameter, EditorRequired] public IReadOnlyList<SentMailRow> Rows { get; set; } = [];

    /// <summary>
    /// Built in OnInitializedAsync because the captions need the injected Texts.
    /// </summary>
    IReadOnlyList<GridColumn<SentMailRow>> _columns = [];
    IReadOnlyList<GridQuickFilter> _shared = [];

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<DataGrid<SentMailRow>>(0);
        __builder.AddComponentParameter(1, "Name", ListName);
        __builder.AddComponentParameter(2, "Columns", _columns);
        __builder.AddComponentParameter(3, "Rows", Rows);
        __builder.AddComponentParameter(4, "SharedQuickFilters", _shared);
        __builder.AddComponentParameter(5, "SavesToSapera", true);
        // A row with a non-null Error gets both classes.
        __builder.AddComponentParameter(6, "RowClass",
            new Func<SentMailRow, string>(it => it.Error != null ? "sent-mail-row sent-mail-failed" : "sent-mail-row"));
        __builder.CloseComponent();
    }

    protected override async Task OnInitializedAsync()
    {
        _columns =
        [
            new() { Key = "Subject", Caption = T["Emne"], Text = it => it.Subject },
            new() { Key = "Recipients", Caption = T["Modtagere"], Text = it => it.Recipients },
            new() { Key = "CreatedAt", Caption = T["Sendt"], Filter = GridFilterKind.DateRange,
                    Text = it => it.At.ToLocalTime().ToString("dd-MM-yyyy HH:mm", Danish), Date = it => it.At },
            new() { Key = "Status", Caption = T["Status"], Filter = GridFilterKind.Options, Text = it => it.Status },
            new() { Key = "ErrorMessage", Caption = T["Fejl"], Text = it => it.Error ?? "" },
        ];
        try
        {
            // The quick filters get the columns they refer to and today's local date from the
            // injected TimeProvider.
            _shared = (await ListStates.ForListAsync(ListName)).ToQuickFilters<SentMailRow>(_columns, Time.GetLocalNow().Date);
        }
        catch (Exception e) when (e is not OutOfMemoryException) { Errors.Log(e); }
    }

    /// <summary>
    /// Looked up once and shared by all instances.
    /// </summary>
    static readonly CultureInfo Danish = CultureInfo.GetCultureInfo("da-DK");

    const string ListName = "SendEmailList";
}
