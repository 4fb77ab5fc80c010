using Qualara.PointOfSale.OfflinePos.Store;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

namespace Qualara.PointOfSale.OfflinePos.Orders.Components;

public partial class OrderEditor : ComponentBase
{
    // Payer autocomplete: instant local hits, then a debounced backend refresh.
    // Local results render at once; the backend answer is merged in once it arrives,
    // unless the user has typed on.
    async Task OnPayerInput(ChangeEventArgs e)
    {
        _payerQuery = e.Value?.ToString();
        var query = (_payerQuery ?? "").Trim();
        // Below two characters the list is cleared instead of searched.
        if (query.Length < 2)
        {
            _payerHits = [];
            return;
        }

        // Local hits load off the UI thread and render immediately.
        var local = await Task.Run(() => CustomerSearch(query));
        // Typing goes on while the local search runs, so a result for an older query is dropped
        // rather than shown over newer input.
        if (query != _payerQuery?.Trim()) return;
        _payerHits = local;
        // Explicit render so local hits appear before the debounce and backend wait finish.
        StateHasChanged();

        // Each keystroke starts its own delay; only the call whose query still matches the field
        // after 400 ms goes on to the backend.
        await Task.Delay(400);
        if (query != _payerQuery?.Trim()) return;

        try
        {
            var fromBackend = await Editing.CustomersAsync(query);
            if (query != _payerQuery?.Trim()) return;
            // Local hits come first; backend rows whose Id is already local are skipped, and the
            // merged list is capped at 12 (e.g. 5 local plus 10 new backend rows shows 5 + 7).
            _payerHits = local.Concat(fromBackend.Where(c => local.All(l => l.Id != c.Id)))
                              .Take(12).ToList();
        }
        catch (Exception ex) when (ex is not OutOfMemoryException)
        {
            // Backend failure keeps the instant local hits already on screen.
        }
    }

    // Parent order reference autocomplete: backend-backed.
    async Task OnParentInput(ChangeEventArgs e)
    {
        _parentQuery = e.Value?.ToString();
        var query = (_parentQuery ?? "").Trim();
        // Parent references search from a single character.
        if (query.Length < 1) { _parentHits = []; return; }
        await Task.Delay(300);
        if (query != _parentQuery?.Trim()) return;
        try
        {
            var hits = await Editing.ParentOrderChoicesAsync(query, Order.CustomerId, Order.Id);
            // Compare again after the await, since the field may have changed while the request
            // was in flight.
            if (query == _parentQuery?.Trim()) _parentHits = hits;
        }
        catch (Exception ex) when (ex is not OutOfMemoryException)
        {
            // Only the first line of the message is kept for display.
            _problem = ex.Message.Split('\n')[0];
        }
    }

    // Article typeahead: results from the local catalog, run off the UI thread and
    // debounced so typing stays responsive.
    async Task OnProductInput(ChangeEventArgs e)
    {
        _productQuery = e.Value?.ToString();
        var query = (_productQuery ?? "").Trim();
        if (query.Length < 2)
        {
            _productHits = [];
            return;
        }

        await Task.Delay(250);
        if (query != _productQuery?.Trim()) return;

        var hits = await Task.Run(() => ProductSearch(query));
        if (query == _productQuery?.Trim()) _productHits = hits;
    }

    // User autocomplete: backend search.
    async Task OnUserInput(ChangeEventArgs e)
    {
        _userQuery = e.Value?.ToString();
        var query = (_userQuery ?? "").Trim();
        if (query.Length < 2)
        {
            _userHits = [];
            return;
        }

        await Task.Delay(300);
        if (query != _userQuery?.Trim()) return;
        try
        {
            var hits = await Editing.UsersAsync(query);
            if (query == _userQuery?.Trim()) _userHits = hits;
        }
        catch (Exception ex) when (ex is not OutOfMemoryException)
        {
            _problem = ex.Message.Split('\n')[0];
        }
    }
}
