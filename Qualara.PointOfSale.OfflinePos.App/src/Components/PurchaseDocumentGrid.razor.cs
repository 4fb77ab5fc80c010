/*
 * Shows purchase orders, invoices or deliveries in the shared data grid. The Deliveries flag wins
 * over Invoices, and orders are the fallback; that one choice sets the date and status column
 * keys, the status options, the list name and the row class. OnInitializedAsync builds the five
 * columns once, then turns the list's saved states into quick filters relative to today's local
 * date. BuildRenderTree passes those columns and filters, together with the caller's rows, to
 * DataGrid. If loading the states fails, the error is logged and the grid shows no shared filters.
 */
using System.Globalization;
using Qualara.Financial.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.App.Components.Grid;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Mobile.Receiving;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>Purchase orders / invoices / deliveries from Sapera.</summary>
public class PurchaseDocumentGrid : ComponentBase
{
    /// <summary>
    /// Formats dates and amounts the same way on every device, whatever the current culture; for
    /// example, 1234.5 with "N2" becomes "1.234,50".
    /// </summary>
    private static readonly CultureInfo Danish = CultureInfo.GetCultureInfo("da-DK");

    [Inject] private TimeProvider Time { get; set; } = default!;
    [Inject] private SaperaListStates ListStates { get; set; } = default!;
    [Inject] private UiErrors Errors { get; set; } = default!;
    [Inject] private Texts T { get; set; } = default!;
    [Parameter, EditorRequired] public string RelatedKind { get; set; } = "";
    [Parameter] public bool Invoices { get; set; }
    [Parameter] public bool Deliveries { get; set; }
    [Parameter, EditorRequired] public IReadOnlyList<HomeListRow> Rows { get; set; } = [];
    [Parameter] public EventCallback<HomeListRow> OnRowClick { get; set; }

    /// <summary>
    /// Worked out again on each access, using the same Deliveries-then-Invoices precedence as the
    /// columns, so it is the key for both the saved states and the grid.
    /// </summary>
    private string ListName =>
        RelatedLists.Name(RelatedKind,
            Deliveries ? "FinancialPurchaseDeliveryScreen" : Invoices ? "FinancialPurchaseInvoiceScreen" : "FinancialPurchaseOrderScreen");

    private IReadOnlyList<GridColumn<HomeListRow>> _columns = [];
    private IReadOnlyList<GridQuickFilter> _shared = [];

    protected override async Task OnInitializedAsync()
    {
        // The columns are built only once, when the component initializes, so their keys and
        // options follow the flag values at that moment. ListName and the row class, by contrast,
        // are read again on every render.
        _columns =
        [
            new() { Key = "Identifier", Caption = T["Nummer"], Text = it => it.Number },
            new()
            {
                Key = Deliveries ? "DeliveryDate" : Invoices ? "InvoiceDate" : "CreatedAt",
                Caption = T["Dato"],
                Filter = GridFilterKind.DateRange,
                Text = it => it.Date?.ToLocalTime().ToString("dd-MM-yyyy", Danish) ?? "",
                Date = it => it.Date,
            },
            new()
            {
                Key = "SupplierDisplayName",
                Caption = T["Leverandør"],
                Filter = GridFilterKind.Options,
                Text = it => it.Name ?? "",
            },
            new()
            {
                Key = Deliveries ? "PurchaseDeliveryState" : Invoices ? "PurchaseInvoiceState" : "PruchaseOrderState",
                Caption = T["Status"],
                Filter = GridFilterKind.Options,
                Text = it => it.State ?? "",
                Option = it => it.State?.Split(" · ")[0],
                Options = Deliveries
                    ? Enum.GetValues<PurchaseDeliveryState>().Select(GoodsReceiptService.StateName).Distinct().ToList()
                    : Invoices
                        ? Enum.GetValues<PurchaseInvoiceState>().Select(Documents.PurchaseStateName).Distinct().ToList()
                        : Enum.GetValues<PurchaseOrderState>().Select(Documents.PurchaseOrderStateName).Distinct().ToList(),
            },
            new()
            {
                Key = "TotalAmount",
                Caption = T["Total"],
                Filter = GridFilterKind.NumberRange,
                Text = it => it.Amount.ToString("N2", Danish),
                Number = it => it.Amount,
                Sum = true,
            },
        ];

        // Loading the saved states needs the columns already built, because ToQuickFilters maps
        // the states onto them.
        try
        {
            var states = await ListStates.ForListAsync(ListName);
            // The local calendar date is passed as the reference day for the quick filters.
            _shared = states.ToQuickFilters(_columns, Time.GetLocalNow().Date);
        }
        catch (Exception ex) when (ex is not OutOfMemoryException)
        {
            // Any failure other than running out of memory is logged and swallowed, so _shared
            // stays empty and the grid still renders.
            Errors.Log(ex);
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // The sequence numbers are fixed literals so that Blazor's diffing can match the
        // parameters across renders.
        __builder.OpenComponent<DataGrid<HomeListRow>>(0);
        __builder.AddComponentParameter(1, "Name", ListName);
        __builder.AddComponentParameter(2, "Columns", _columns);
        __builder.AddComponentParameter(3, "Rows", Rows);
        __builder.AddComponentParameter(4, "SharedQuickFilters", _shared);
        __builder.AddComponentParameter(5, "SavesToSapera", true);
        // Every row gets the same class; which class depends only on the document kind.
        __builder.AddComponentParameter(6, "RowClass",
            (Func<HomeListRow, string>)(_ => Deliveries ? "purchase-delivery-row" : Invoices ? "purchase-invoice-row" : "purchase-order-row"));
        // Wraps the caller's callback with this component as the receiver, so a row click reaches
        // the parent.
        __builder.AddComponentParameter(7, "OnRowClick", EventCallback.Factory.Create<HomeListRow>(this, OnRowClick));
        __builder.CloseComponent();
    }
}
