using Qualara.PointOfSale.OfflinePos.App.Components.Grid;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// Serial-numbered items (instances) of products in the shared grid, filtered on
/// the server.
///
/// Two modes. Beside a store's stock <see cref="OwnerId"/> is that store: owned
/// instances only. Opened from a product's detail
/// <see cref="ProductId"/> stands instead: every instance for that product,
/// whoever owns it now.
/// </summary>
public class InstanceGrid : ComponentBase
{
    private IReadOnlyList<InstanceListItem>? _items;
    private string? _error;

    // The grid's current state.
    private GridState? _grid;
    private IReadOnlyList<GridColumn<InstanceListItem>> _columns = [];

    private InstanceGridColumnExtensions.InstanceChoices _choices;

    // The server filters the list was fetched under. The grid reports every render;
    // a refetch only when these actually changed.
    private string? _loadedFilters;

    // Quick filters stored for this list.
    private IReadOnlyList<GridQuickFilter> _shared = [];

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The error paragraph does not return, so it shows above whichever of the loading text or
        // the grid follows.
        if (_error != null)
        {
            builder.OpenElement(0, "p");
            builder.AddAttribute(1, "class", "pos-error");
            builder.AddContent(2, _error);
            builder.CloseElement();
        }
        if (_items == null)
        {
            builder.OpenElement(3, "p");
            builder.AddAttribute(4, "class", "pos-muted");
            builder.AddContent(5, T["Henter serienummervarer …"]);
            builder.CloseElement();
            return;
        }
        builder.OpenComponent<DataGrid<InstanceListItem>>(6);
        builder.AddComponentParameter(7, "Name", "ProductInstanceList");
        builder.AddComponentParameter(8, "Columns", _columns);
        builder.AddComponentParameter(9, "Rows", _items);
        builder.AddComponentParameter(10, "SharedQuickFilters", _shared);
        builder.AddComponentParameter(11, "SavesToSapera", true);
        // Fewer than 300 rows is taken to mean the server sent every match, so the grid may filter
        // and count locally. At 300 or more the list is treated as possibly cut off.
        builder.AddComponentParameter(12, "IsComplete", _items.Count < 300);
        // A caller's RowClass replaces the default class entirely; it is not combined with it.
        builder.AddComponentParameter(13, "RowClass", RowClass ?? (_ => "pos-instance-row"));
        builder.AddComponentParameter(14, "OnRowClick", EventCallback.Factory.Create(this, OnRowClick));
        builder.AddComponentParameter(15, "ScrollToMarked", ScrollToMarked);
        builder.AddComponentParameter(16, "OnStateChanged", EventCallback.Factory.Create<GridState>(this, GridChangedAsync));
        builder.CloseComponent();
    }

    protected override async Task OnInitializedAsync()
    {
        _choices = await Instances.ChoicesAsync();
        // Columns need the choices fetched just above, so this order must hold.
        _columns = InstanceGridColumnExtensions.InstanceColumns(T, Catalog.StoreName, _choices);
        try
        {
            // Stored quick filters are optional. If they fail to load, the failure is only logged
            // and the list still loads without them. Today's local date is passed along for the
            // quick filters' date handling.
            _shared = (await ListStates.ForListAsync("ProductInstanceList"))
                .ToQuickFilters(_columns, Time.GetLocalNow().Date);
        }
        catch (Exception ex) when (ex is not OutOfMemoryException)
        {
            Errors.Log(ex);
        }
        await LoadAsync();
    }

    /// <summary>The store whose instances are listed.</summary>
    [Parameter]
    public int? OwnerId { get; set; }

    /// <summary>
    /// Alternatively the product whose instances are listed, whoever owns them.
    /// </summary>
    [Parameter]
    public int? ProductId { get; set; }

    /// <summary>Raised when a row is clicked.</summary>
    [Parameter]
    public EventCallback<InstanceListItem> OnRowClick { get; set; }

    /// <summary>CSS class per row; "pos-instance-row" when not set.</summary>
    [Parameter]
    public Func<InstanceListItem, string>? RowClass { get; set; }

    [Parameter]
    public bool ScrollToMarked { get; set; }

    [Inject]
    private TimeProvider Time { get; set; } = null!;
    [Inject]
    private SaperaListStates ListStates { get; set; } = null!;
    [Inject]
    private SnapshotCatalog Catalog { get; set; } = null!;
    [Inject]
    private ProductInstances Instances { get; set; } = null!;
    [Inject]
    private UiErrors Errors { get; set; } = null!;
    [Inject]
    private Texts T { get; set; } = null!;

    private async Task GridChangedAsync(GridState state)
    {
        _grid = state;
        // Refetch only when the server-side part of the state changed. Sorting, column or
        // client-filter changes report here too but keep the same key, so they reuse the loaded
        // rows.
        if (_grid.ServerFilters(T, _choices).Key != _loadedFilters)
        {
            await LoadAsync();
        }
    }

    private async Task LoadAsync()
    {
        // On the first load no grid state has been reported yet, so _grid is still null here. The
        // server filters are derived from that null state.
        var filters = _grid.ServerFilters(T, _choices);
        // Recorded before the call, so a failed fetch still counts as loaded under these filters
        // and is not retried on the next state report.
        _loadedFilters = filters.Key;
        try
        {
            // OwnerId and ProductId are both passed as given. Which one the server uses when both
            // or neither are set is decided by ListAsync.
            _items = await Instances.ListAsync(
                null,
                ownerId: OwnerId,
                productId: ProductId,
                availability: filters.Availability,
                storeIds: filters.StoreIds,
                categoryIds: filters.CategoryIds,
                supplierIds: filters.SupplierIds);
        }
        catch (Exception ex) when (ex is not OutOfMemoryException)
        {
            // An empty list replaces the loading text, so the grid renders with the error above it
            // instead of waiting forever.
            _items = [];
            _error = Errors.Report(ex);
        }
    }
}
