/*
 * Shows one product's supplement sets and lets the user change its mode or add or remove sets.
 * Each action goes through RunAsync, which applies the change, reloads the product's data and
 * turns a failure into an error message. LoadAllAsync fills the list of every set for choosing.
 */
using Qualara.Inventory.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// <c>ProductUseSupplementsMode</c> og produktets egne tilvalgssæt.
/// </summary>
public partial class ProductSupplementSetsTab
{
    [Inject] ProductSupplementSets Sets   { get; set; } = null!;
    [Inject] UiErrors              Errors { get; set; } = null!;
    [Inject] Texts                 T      { get; set; } = null!;

    /// <summary>Produktet hvis tilvalgssæt vises.</summary>
    [Parameter, EditorRequired] public int ProductId { get; set; }

    private ProductSupplementSetsData? _data;
    private IReadOnlyList<(int SetId, string Name)>? _all;
    private int _chosen;
    private int? _loadedFor;
    private bool _busy;
    private string? _error;

    protected override async Task OnParametersSetAsync()
    {
        // Kun når produktet faktisk skiftes.
        if (_loadedFor == ProductId)
            return;

        _loadedFor = ProductId;
        // An empty change makes RunAsync just load the product's sets, with the same busy flag and
        // error handling.
        await RunAsync(() => Task.CompletedTask);
    }

    private Task LoadAllAsync() =>
        RunAsync(async () => { _all = await Sets.AllAsync(); });

    private Task SetModeAsync(ProductUseSupplementsMode mode) =>
        RunAsync(() => Sets.SetModeAsync(ProductId, mode));

    private Task AddAsync()
    {
        // The picked id is copied before the field is reset to 0, so the lambda still sends the
        // chosen set.
        var set = _chosen;
        _chosen = 0;
        return RunAsync(() => Sets.AddAsync(ProductId, set));
    }

    private Task RemoveAsync(SupplementSetRow set) =>
        RunAsync(() => Sets.RemoveAsync(ProductId, set.ReferenceId));

    /// <summary>
    /// Udfører ændringen og henter derefter produktets tilvalgssæt igen; en fejl
    /// vises i komponenten.
    /// </summary>
    private async Task RunAsync(Func<Task> change)
    {
        _busy  = true;
        _error = null;
        try
        {
            await change();
            // Runs only if the change did not throw; on failure the previous _data stays.
            _data = await Sets.LoadAsync(ProductId);
        }
        catch (Exception ex) when (ex is not OutOfMemoryException)
        {
            _error = Errors.Report(ex);
        }
        finally
        {
            // Cleared in finally, so a failed change also ends the busy state.
            _busy = false;
        }
    }
}
