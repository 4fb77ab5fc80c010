/*
 * Shows the customer's ledger entries in the shared DataGrid, with nine column definitions built
 * in OnInitializedAsync. After the columns are built, the list's saved state is looked up under
 * ListName and turned into shared quick filters. If that lookup fails, the error is logged and the
 * grid runs with no shared filters. Because _columns is set before the await, any render during
 * the lookup already has columns. Draft entries get a muted row class.
 */
namespace Qualara.PointOfSale.OfflinePos.App.Components;

using Qualara.PointOfSale.OfflinePos.App.Components.Grid;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

/// <summary>
/// Kundens posteringer (debitorjournalen) som datagrid: sortér, filtrér og vælg kolonner. Listens
/// gemte filtre kommer med som kontrolfelter øverst; se <see cref="DataGrid{TItem}.SharedQuickFilters"/>.
/// </summary>
public class CustomerEntriesGrid : ComponentBase
{
    /// <summary>
    /// Used both as the grid's Name and as the key for ListStates.ForListAsync. The two must stay
    /// the same for the saved filters to belong to this grid.
    /// </summary>
    private const string ListName = "ActorFinancialEntriesList";

    [Parameter, EditorRequired] public IReadOnlyList<CustomerEntry> Entries { get; set; } = [];

    [Inject] private System.TimeProvider Time { get; set; } = default!;
    [Inject] private SaperaListStates ListStates { get; set; } = default!;
    [Inject] private UiErrors Errors { get; set; } = default!;
    [Inject] private Texts T { get; set; } = default!;

    private static readonly CultureInfo Danish = CultureInfo.GetCultureInfo("da-DK");

    private IReadOnlyList<GridColumn<CustomerEntry>> _columns = [];
    private IReadOnlyList<GridQuickFilter> _shared = [];

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<DataGrid<CustomerEntry>>(0);
        builder.AddComponentParameter(1, "Name", ListName);
        builder.AddComponentParameter(2, "Columns", _columns);
        builder.AddComponentParameter(3, "Rows", Entries);
        builder.AddComponentParameter(4, "SharedQuickFilters", _shared);
        builder.AddComponentParameter(5, "SavesToSapera", true);
        // Draft rows get "pos-muted" on top of the normal row class.
        builder.AddComponentParameter(6, "RowClass", new Func<CustomerEntry, string>(it => it.IsDraft ? "pos-muted customer-entry-row" : "customer-entry-row"));
        builder.CloseComponent();
    }

    protected override async Task OnInitializedAsync()
    {
        // One signed Amount feeds two columns by sign. For example, 125.50 shows "125,50" under
        // Debet and nothing under Kredit, while -40 shows "40,00" under Kredit. Zero fills neither
        // column, and its Number is null in both. Both columns are summed, and Balance is left
        // unsummed.
        _columns =
        [
            new()
            {
                // The text is the local date in Danish dd-MM-yy, while the filter uses the raw
                // Date value.
                Key = "FinancialDate", Caption = T["Dato"], Filter = GridFilterKind.DateRange,
                Text = it => it.Date.ToLocalTime().ToString("dd-MM-yy", Danish), Date = it => it.Date,
            },
            new() { Key = "AppendixNo", Caption = T["Bilag"], Text = it => it.AppendixNo.ToString(CultureInfo.InvariantCulture) },
            new() { Key = "Description", Caption = T["Tekst"], Text = it => it.Text ?? "" },
            new()
            {
                Key = "IsBooked", Caption = T["Bogført"], Filter = GridFilterKind.YesNo,
                Text = it => it.IsDraft ? "" : T["Ja"], Flag = it => !it.IsDraft,
            },
            new()
            {
                Key = "DueDate", Caption = T["Forfald"], Filter = GridFilterKind.DateRange,
                Text = it => it.Due?.ToLocalTime().ToString("dd-MM-yy", Danish) ?? "", Date = it => it.Due,
            },
            new()
            {
                Key = "InvoiceIdentifier", Caption = T["Faktura"], Text = it => it.Invoice ?? "",
            },
            new()
            {
                Key = "Debit", Caption = T["Debet"], Filter = GridFilterKind.NumberRange,

                // Debet er positiv posteringspåvirkning (faktura m.m.), kredit negativ.
                Text = it => it.Amount > 0m ? it.Amount.ToString("N2", Danish) : "",
                Number = it => it.Amount > 0m ? it.Amount : null, Sum = true,
            },
            new()
            {
                Key = "Credit", Caption = T["Kredit"], Filter = GridFilterKind.NumberRange,
                Text = it => it.Amount < 0m ? (-it.Amount).ToString("N2", Danish) : "",
                Number = it => it.Amount < 0m ? -it.Amount : null, Sum = true,
            },
            new()
            {
                Key = "Balance", Caption = T["Saldo"], Filter = GridFilterKind.NumberRange,
                Text = it => it.Balance?.ToString("N2", Danish) ?? "", Number = it => it.Balance,
            },
        ];

        try
        {
            // Today's local date goes to ToQuickFilters along with the columns, so the saved
            // filters are built against these column definitions.
            _shared = (await ListStates.ForListAsync(ListName)).ToQuickFilters(_columns, Time.GetLocalNow().Date);
        }
        catch (Exception ex) when (ex is not OutOfMemoryException)
        {
            // Every exception except OutOfMemoryException is only logged, and _shared stays empty.
            Errors.Log(ex);
        }
    }
}
