/*
 * Shows the instance's service messages in a data grid and sets up the shared quick filters for
 * it. On initialization it builds the column definitions, then loads the saved list states for the
 * fixed list name and turns them into quick filters against those columns and today's local date.
 * The columns must exist before that conversion, because they are passed into it. Each render
 * hands columns, rows and filters to the grid. If loading the states fails, the error is logged
 * and the grid still renders with no shared filters.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

using Qualara.PointOfSale.OfflinePos.App.Components.Grid;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// The service messages of this instance in a data grid. The shared quick filters are read
/// from the Sapera list states of <see cref="ListName"/>, and changes to the view are saved
/// back to Sapera.
/// </summary>
public class ServiceMessageGrid : ComponentBase
{
    // the lists we have
    private IReadOnlyList<GridColumn<InstanceServiceMessage>> _columns = [];
    /// <summary>
    /// Stays empty when loading the saved list states fails, so the grid then gets no shared quick
    /// filters.
    /// </summary>
    private IReadOnlyList<GridQuickFilter> _shared = [];

    /// <summary>Supplies today's date for the shared quick filters.</summary>
    [Inject] private TimeProvider Time { get; set; } = default!;

    /// <summary>Reads the list states saved in Sapera.</summary>
    [Inject] private SaperaListStates ListStates { get; set; } = default!;

    /// <summary>
    /// Receives any exception from loading the list states, apart from OutOfMemoryException.
    /// </summary>
    [Inject] private UiErrors Errors { get; set; } = default!;

    [Inject] private Texts T { get; set; } = default!;

    [Parameter, EditorRequired] public IReadOnlyList<InstanceServiceMessage> Rows { get; set; } = [];

    /// <summary>The list the view of this part is read and kept under in Sapera.</summary>
    private const string ListName = "RelatedCommunicationWorkflowList";

    /// <summary>
    /// The same class goes on every row, because the row function ignores its argument.
    /// </summary>
    [Parameter] public string RowClass { get; set; } = "service-message-row";

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers 0 to 6 are fixed literals, as Blazor's render-tree diffing expects for
        // each call site.
        builder.OpenComponent<DataGrid<InstanceServiceMessage>>(0);
        builder.AddComponentParameter(1, "Name", ListName);
        builder.AddComponentParameter(2, "Columns", _columns);
        builder.AddComponentParameter(3, "Rows", Rows);
        builder.AddComponentParameter(4, "SharedQuickFilters", _shared);
        builder.AddComponentParameter(5, "SavesToSapera", true);
        // RowClass is read each time the function runs, not captured at render time.
        builder.AddComponentParameter(6, "RowClass", new Func<InstanceServiceMessage, string>(_ => RowClass));
        builder.CloseComponent();
    }

    protected override async Task OnInitializedAsync()
    {
        // Dates are converted to local time before formatting, so the shown day matches the local
        // calendar rather than the stored offset.
        var danish = CultureInfo.GetCultureInfo("da-DK");
        _columns =
        [
            new()
            {
                // Keys do not always follow the property names: "sentAt" shows ScheduledFor and
                // "workflowType" shows Type.
                Key = "workflowType", Caption = T["Servicetype"],
                Filter = GridFilterKind.Options,
                Text = it => it.Type
            },
            new()
            {
                Key = "customerIdentifier", Caption = T["Kunde"],
                Filter = GridFilterKind.Options,
                Text = it => it.Customer ?? ""
            },
            new() { Key = "sentTo", Caption = T["Send til"], Text = it => it.SendTo ?? "" },
            new()
            {
                Key = "step", Caption = T["Trin"],
                Filter = GridFilterKind.Options,
                Text = it => it.Step ?? ""
            },
            new()
            {
                Key = "sentAt", Caption = T["Planlagt til"],
                Filter = GridFilterKind.DateRange,
                Text = it => it.ScheduledFor.ToLocalTime().ToString("dd-MM-yyyy", danish),
                Date = it => it.ScheduledFor
            },
            new()
            {
                Key = "approvedAt", Caption = T["Godkendt"],
                Filter = GridFilterKind.DateRange,
                Text = it => it.ApprovedAt?.ToLocalTime().ToString("dd-MM-yyyy", danish) ?? "",
                Date = it => it.ApprovedAt
            },
            new()
            {
                Key = "state", Caption = T["Status"],
                Filter = GridFilterKind.Options,
                Text = it => it.State
            },
            new()
            {
                Key = "completedAt", Caption = T["Afsluttet"],
                Filter = GridFilterKind.DateRange,
                Text = it => it.CompletedAt?.ToLocalTime().ToString("dd-MM-yyyy", danish) ?? "",
                Date = it => it.CompletedAt
            },
            new() { Key = "error", Caption = T["Fejl"], Text = it => it.Error ?? "", InitiallyHidden = true }
        ];
        // If loading or converting the states throws, the exception is logged and _shared keeps
        // its empty default. OutOfMemoryException is excluded by the filter and propagates.
        try
        {
            var states = await ListStates.ForListAsync(ListName);
            // GetLocalNow().Date is midnight of today's local date, the reference day passed along
            // with the columns.
            _shared = states.ToQuickFilters(_columns, Time.GetLocalNow().Date);
        }
        catch (Exception exception) when (exception is not OutOfMemoryException)
        {
            Errors.Log(exception);
        }
    }
}
