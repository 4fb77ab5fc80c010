/*
 * Loads the quote columns, the shared quick filters and the quote rows, one after another, during
 * initialization. The rows come from the first of CustomerId, ProductInstanceId or ProductId that
 * is set. If none is set, the list is empty.
 */
using Qualara.PointOfSale.OfflinePos.App.Components.Grid;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// Sale-order quotes through the same machinery: columns are those of the
/// <c>SaleOrderQuoteList</c>, rows are the quotes of the given customer, product instance or
/// product. The Sapera list's saved states provide the shared quick filters.
/// </summary>
public partial class QuoteGrid : ComponentBase
{
    [Inject] private TimeProvider Time { get; set; } = default!;
    [Inject] private SaperaListStates ListStates { get; set; } = default!;
    [Inject] private SnapshotCatalog Catalog { get; set; } = default!;
    [Inject] private Documents Documents { get; set; } = default!;
    [Inject] private UiErrors Errors { get; set; } = default!;
    [Inject] private Texts T { get; set; } = default!;

    [Parameter] public int? CustomerId { get; set; }
    [Parameter] public int? ProductInstanceId { get; set; }
    [Parameter] public int? ProductId { get; set; }
    [Parameter] public EventCallback<HomeListRow> OnRowClick { get; set; }
    [Parameter] public Func<HomeListRow, string?>? RowClass { get; set; }
    [Parameter] public bool ScrollToMarked { get; set; }

    /// <summary>
    /// Null until initialization assigns it. When loading fails it becomes an empty list, not null.
    /// </summary>
    private IReadOnlyList<HomeListRow>? _rows;
    private string? _error;
    private IReadOnlyList<GridColumn<HomeListRow>> _columns = [];
    private IReadOnlyList<GridQuickFilter> _shared = [];

    protected override async Task OnInitializedAsync()
    {
        // The columns must exist before the saved states are mapped onto them below.
        _columns = T.QuoteColumns(Catalog.StoreName, _ => null);

        try
        {
            var states = await ListStates.ForListAsync("SaleOrderQuoteList");
            _shared = states.ToQuickFilters(_columns, Time.GetLocalNow().Date);
        }
        catch (Exception ex) when (ex is not OutOfMemoryException)
        {
            // A failure here is only logged, so the quotes still load without shared filters.
            Errors.Log(ex);
        }

        try
        {
            // The order of the checks decides which one wins: a customer beats a product instance,
            // and a product instance beats a product.
            _rows = CustomerId is int customerId ? await Documents.CustomerQuotesAsync(customerId)
                : ProductInstanceId is int instanceId ? await Documents.InstanceQuotesAsync(instanceId)
                : ProductId is int productId ? await Documents.ProductQuotesAsync(productId)
                : [];
        }
        catch (Exception ex) when (ex is not OutOfMemoryException)
        {
            // The rows become empty, and _error keeps the text that Errors.Report returns for the
            // caller to show.
            _rows = [];
            _error = Errors.Report(ex);
        }
    }
}
