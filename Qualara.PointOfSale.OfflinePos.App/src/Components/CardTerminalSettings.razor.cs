using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.App.Payments;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// Opsætning af kortterminalen på denne enhed: Softpay på enheden eller en Worldline-terminal på butikkens net,
/// fundet på nettet eller skrevet ind, med butikkens Worldline-integration i Sapera.
/// </summary>
public partial class CardTerminalSettings
{
    /// <summary>Kassen er logget på Sapera (den henter Worldline-integrationen i Sapera).</summary>
    [Inject] private RegisterAccess Access { get; set; } = null!;
    [Inject] private CardTerminal Terminal { get; set; } = null!;

    /// <summary>Gemmer kortterminalens opsætning i Sapera.</summary>
    [Inject] private AgentSettings AgentSettings { get; set; } = null!;

    [Inject] private UiErrors Errors { get; set; } = null!;
    [Inject] private Texts T { get; set; } = null!;

    private bool _editing;
    private string? _address;
    private bool _apiVersion2;

    /// <summary>Integrationen kortbetalingerne registreres på i Sapera.</summary>
    private TerminalIntegration? _integration;
    private IReadOnlyList<TerminalIntegration> _integrations = Array.Empty<TerminalIntegration>();
    private bool _loaded;
    private bool _creating;
    private string _newName = "Worldline";
    private string? _newKey;
    private string? _newSecret;
    private IReadOnlyList<FoundTerminal> _found = Array.Empty<FoundTerminal>();
    private bool _searching;
    private bool _busy;
    private string? _message;
    private bool _ok;

    protected override void OnInitialized()
    {
        _address = Terminal.Address;
        _apiVersion2 = Terminal.IsApiVersion2;
    }

    private async Task FindAsync()
    {
        _searching = true;
        _message = null;
        try
        {
            _found = await CardTerminal.DiscoverAsync(TimeSpan.FromSeconds(6));
            // With exactly one hit it is chosen at once; with several the user picks, and with
            // none the typed address stays as it was.
            if (_found.Count == 1) Pick(_found[0]);
            _ok = _found.Count > 0;
            _message = _found.Count == 0
                ? T.Device(
                    "Ingen terminal fundet på tablettens net. Skriv dens adresse (terminalens menu viser den).",
                    "Ingen terminal fundet på computerens net. Skriv dens adresse (terminalens menu viser den).")
                : _found.Any(f => f.TerminalId is null)
                    ? T["Adresser uden terminal-id svarer bare på terminalens port; vælg terminalens (dens menu viser adressen)."]
                    : null;
        }
        catch (Exception ex) when (ex is not OutOfMemoryException)
        {
            _ok = false;
            _message = T.Format("Kunne ikke lytte efter terminaler: {0}", Errors.Report(ex, "FindAsync"));
        }
        finally { _searching = false; }
    }

    private void Pick(FoundTerminal found)
    {
        _address = found.Address;
        // Only an address that answered on a bare port carries its API version; a found terminal
        // with an id leaves the user's API choice untouched.
        if (found.TerminalId is null) _apiVersion2 = found.IsApiVersion2;
    }

    /// <summary>Henter butikkens Worldline-integrationer fra Sapera og husker den valgte.</summary>
    private Task LoadIntegrationsAsync() => RunAsync(async () =>
    {
        _integrations = await Terminal.IntegrationsAsync();
        // Exactly one integration is chosen by itself; otherwise the earlier choice is kept, even
        // if the fresh list no longer holds it.
        _integration = _integrations.Count == 1 ? _integrations[0] : _integration;

        _loaded = true;

        // Butikken har ingen Worldline-integration endnu: vis formen i stedet for et blankt felt.
        _creating = _integrations.Count == 0;
    });

    /// <summary>Opretter butikkens Worldline-integration i Sapera med de to nøgler fra Worldline.</summary>
    private Task CreateIntegrationAsync() => RunAsync(async () =>
    {
        var created = await Terminal.CreateIntegrationAsync(_newName, _newKey, _newSecret);
        // The new integration is appended locally instead of reloading the list from Sapera, so it
        // shows and is chosen at once.
        _integrations = [.. _integrations, created];
        _integration = created;
        _creating = false;
        // The keys are cleared after creating, so they are not left in the form; the name is kept.
        _newKey = null;
        _newSecret = null;

        _ok = true;
        _message = T.Format("Integrationen {0} er oprettet i Sapera.", created.Name);
    });

    private Task SaveAsync() => RunAsync(async () =>
    {
        // The terminal is configured locally first; the Sapera save after it cannot undo or fail
        // this step.
        await Terminal.ConfigureAsync(_address, _integration!, _apiVersion2);
        await SaveInSaperaAsync();

        _editing = false;
        _ok = true;
        _message = T["Kortterminalen er sat op. Kortbetalinger går nu til terminalen."];
    });

    /// <summary>Gemmer opsætningen i Sapera; en fejl logges bare.</summary>
    private async Task SaveInSaperaAsync()
    {
        // A failed Sapera save is only logged, so the local setup still counts as done and the
        // success message still shows.
        try { await AgentSettings.SaveTerminalAsync(); }
        catch (Exception ex) when (ex is not OutOfMemoryException) { Errors.Log(ex, "SaveInSaperaAsync"); }
    }

    private Task UseSoftpayAsync() => RunAsync(async () =>
    {
        await Terminal.ConfigureSoftpayAsync();
        await SaveInSaperaAsync();

        _editing = false;
        _ok = true;
        _message = T["Softpay er sat op. Kortbetalinger går nu til Softpay på enheden."];
    });

    private async Task RemoveAsync()
    {
        // Like the other actions this runs through RunAsync, so a failure is caught and shown,
        // and _busy is set while it runs.
        await RunAsync(async () =>
        {
            await Terminal.RemoveAsync();
            await SaveInSaperaAsync();
            _ok = true;
            _message = T["Kortterminalen er fjernet; kort registreres igen uden terminal."];
        });
    }

    private async Task RunAsync(Func<Task> action)
    {
        // _busy disables the save and Softpay buttons while an action runs, so a second click
        // cannot start a parallel call.
        _busy = true;
        _message = null;
        try { await action(); }
        catch (OfflineException)
        {
            _ok = false;
            _message = T["Sapera kan ikke nås lige nu. Opsætningen kræver forbindelse én gang."];
        }
        catch (Exception ex) when (ex is not OutOfMemoryException)
        {
            _ok = false;
            _message = Errors.Report(ex, "RunAsync");
        }
        finally { _busy = false; }
    }
}
