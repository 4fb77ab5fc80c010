using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// Salgshistorik for kassen: salg fra denne enhed eller fra Sapera.
/// </summary>
public partial class SalesHistoryPage : ComponentBase
{
    /// <summary>Åbner et salg.</summary>
    [Parameter, EditorRequired] public EventCallback<SaleSummary> OnOpenSale { get; set; }

    [Inject] private RegisterAccess Access { get; set; } = default!;
    [Inject] private SalesHistory History { get; set; } = default!;
    [Inject] private UiErrors Errors { get; set; } = default!;
    [Inject] private Texts T { get; set; } = default!;

    private static readonly System.Globalization.CultureInfo Danish = System.Globalization.CultureInfo.GetCultureInfo("da-DK");
    /// <summary>
    /// Days per period button; _days starts at 1 to match the first entry.
    /// </summary>
    private static readonly (int Days, string Label)[] Periods = [(1, "I dag"), (7, "7 dage"), (30, "30 dage")];

    private Source _source = Source.Device;
    private SalesScope _scope = SalesScope.ThisRegister;
    private int _days = 1;
    private string _search = "";
    private string? _error;
    private bool _busy;
    /// <summary>Counts the loads, so a fetch that a later load has overtaken leaves the list alone.</summary>
    private int _loads;

    private IReadOnlyList<SaleSummary> _sales = Array.Empty<SaleSummary>();

    /// <summary>Siden åbner med salgene fra denne enhed.</summary>
    protected override Task OnInitializedAsync() => ShowAsync(Source.Device);

    /// <summary>Skifter kilde i faneraden.</summary>
    private Task ShowAsync(Source source)
    {
        _source = source;
        return LoadAsync();
    }

    private Task FilterAsync(SalesScope scope, int days)
    {
        _scope = scope;
        _days = days;
        return LoadAsync();
    }

    /// <summary>Søgningen sendes først af sted ved Enter.</summary>
    private async Task SearchKeyDown(KeyboardEventArgs e)
    {
        if (e.Key == "Enter")
        {
            await LoadAsync();
        }
    }

    /// <summary>Henter listen fra den valgte kilde.</summary>
    private async Task LoadAsync()
    {
        // Clear the previous message first so a successful load never shows a stale error.
        _error = null;
        var load = ++_loads;

        if (_source == Source.Device)
        {
            // Device sales are read synchronously, so _busy is only cleared here, for a fetch from
            // Sapera still under way; at most 200 are shown.
            _busy = false;
            _sales = History.Local(200);
            return;
        }

        _busy = true;
        // Re-render now so the loading text shows while the fetch is awaited; without it the list
        // stays until the call ends.
        StateHasChanged();

        try
        {
            // The device branch above returns before this, so only the Sapera source reaches here;
            // the search text is sent as typed, empty included, and an empty result shows "Ingen
            // salg i perioden." A later load (the other tab, other filters) owns the list by the
            // time a late answer comes, so that answer is dropped.
            var sales = await History.OnlineAsync(_scope, _days, _search);
            if (load == _loads)
                _sales = sales;
        }
        catch (OfflinePos.JalbeZa.OfflineException)
        {
            if (load != _loads)
                return;
            _sales = Array.Empty<SaleSummary>();
            _error = T["Sapera kan ikke nås lige nu. Salg fra denne enhed kan ses under \"Denne enhed\"."];
        }
        catch (Exception e) when (e is not OutOfMemoryException)
        {
            if (load != _loads)
                return;
            _sales = Array.Empty<SaleSummary>();
            _error = T.Format("Salgene kunne ikke hentes: {0}", Errors.Report(e, nameof(LoadAsync)));
        }
        finally
        {
            // Reset even when the fetch throws, otherwise the list would stay on "Henter salg …";
            // a later load that is still fetching keeps it set.
            if (load == _loads)
                _busy = false;
        }
    }

    /// <summary>Sender det valgte salg videre til den, der åbner salget.</summary>
    private Task OpenAsync(SaleSummary sale) => OnOpenSale.InvokeAsync(sale);

    /// <summary>Hvor salgene er hentet fra.</summary>
    private enum Source
    {
        /// <summary>Salg gemt på denne enhed.</summary>
        Device,

        /// <summary>Sapera-salg. Kræver en kasse, der er logget på.</summary>
        Sapera
    }
}
