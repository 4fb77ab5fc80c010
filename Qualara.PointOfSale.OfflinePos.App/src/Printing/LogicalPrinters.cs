/*
 * Keeps, for each of the service's named printers, which physical printer this register should
 * use. The choice is stored on the server as a setting at the register's workstation level and
 * mirrored locally as a JSON list under one outbox key. ListAsync refreshes that list when online
 * and rewrites the cache, and otherwise returns the cache through Known. SetAsync writes or resets
 * the server setting and then patches the cached entry. PrintAsync picks a target from the
 * document, the cache and the A4 printer, tries a fixed printer unless told to ask, and falls back
 * to the print dialog. DevicePrinters lists the local targets a named printer can be mapped to.
 */
using System.Linq;
using System.Text.Json;
using Qualara.ApplicationBuilder.Web.ServiceClients;
using Qualara.Core.Contract.Api.Commands;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Shared.Printing;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Qualara.Reports.Web.ServiceClients;
using Microsoft.Extensions.DependencyInjection;

namespace Qualara.PointOfSale.OfflinePos.App.Printing;

/// <summary>
/// Tjenestens navngivne printere (LogicalPrinter): for hver af dem noteres, hvilken fysisk printer
/// denne kasse skal bruge.
/// </summary>
public sealed class LogicalPrinters(RegisterAccess access, Outbox outbox, ReceiptPrinter receipt,
                                    KitchenPrinter kitchen, LabelPrinter labels,
                                    IppPrinter a4, IServiceProvider services)
{
    private readonly RegisterAccess _access = access;
    private readonly Outbox _outbox = outbox;
    private readonly ReceiptPrinter _receipt = receipt;
    private readonly KitchenPrinter _kitchen = kitchen;
    private readonly LabelPrinter _labels = labels;
    private readonly IppPrinter _a4 = a4;
    private readonly IServiceProvider _services = services;

    /// <summary>
    /// These ids appear in DevicePrinters and can therefore end up stored as a PhysicalName;
    /// PrintAsync compares the resolved name only against A4Name.
    /// </summary>
    public const string ReceiptName = "Sapera App: bonprinter";
    public const string KitchenName = "Sapera App: køkkenprinter";
    public const string LabelName = "Sapera App: labelprinter";
    public const string DialogName = "Sapera App: udskriftsdialog";
    /// <summary>Valgmulighed for A4-udskrifter (fakturaer og følgesedler).</summary>
    public const string A4Name = "Sapera App: A4-printer";

    /// <summary>Lokal indstilling der styrer A4-udskrifter — Sapera kender begrebet ikke.</summary>
    private const string AskKey = "print_ask_every_time";

    /// <summary>
    /// The server category is this prefix plus the printer's system name, so a printer with system
    /// name X is read and written under LogicalPrinterSettings_X.
    /// </summary>
    private const string CategoryPrefix = "LogicalPrinterSettings_";
    private const string PhysicalPrinterSetting = "PhysicalPrinterName";
    private const string WorkstationLevel = "PosAgentWorkstation";
    /// <summary>
    /// Outbox key holding the JSON list of LogicalPrinterSetting that Known reads and ListAsync and
    /// SetAsync rewrite.
    /// </summary>
    private const string CacheKey = "logical_printers";

    /// <summary>Enhedens navngivne PDF-printere.</summary>
    private INamedPdfPrinter? Named => _services.GetService<INamedPdfPrinter>();

    /// <summary>Udskriftsdialogen til dokumenter, der ikke kan/må gå til en fast printer.</summary>
    private IPdfPrinter? Dialog => _services.GetService<IPdfPrinter>();

    /// <summary>Om denne enhed overhovedet kan udskrive — til at tænde knapperne.</summary>
    public bool CanPrint => Named is not null || Dialog is not null || _a4.IsConfigured;

    /// <summary>True når enheden har en udskriftsdialog.</summary>
    public bool HasDialog => Dialog is not null;

    /// <summary>Fakturaer og følgesedler skal altid vælge printer — også når der er valgt en fast
    /// A4-printer.</summary>
    public bool AskEveryTime
    {
        // Only the exact string "true" counts as on; turning it off stores null, so a missing key
        // also means off.
        get => _outbox.GetSetting(AskKey) == "true";
        set => _outbox.SetSetting(AskKey, value ? "true" : null);
    }

    /// <summary>Lokale printere på denne enhed (udskriftsdialog, A4, bon, køkken, labels) — bruges
    /// til at knytte en tjenestens printer til en faktisk enhed.</summary>
    public IReadOnlyList<DevicePrinter> DevicePrinters()
    {
        // Order of the result: named PDF printers, then the A4 printer if configured, then the
        // dialog entry, which is always present, then the receipt, kitchen and label printers,
        // each only when one is chosen.
        List<DevicePrinter> result = [];
        if (Named is { } named)
            result.AddRange(named.Printers.Select(it => new DevicePrinter(it, it, true)));
        if (_a4.IsConfigured)
            result.Add(new DevicePrinter(A4Name, Texts.L("A4-printer") + " · " + (_a4.Name ?? _a4.Address), true));
        result.Add(new DevicePrinter(DialogName, Texts.L("Vælg i udskriftsdialogen"), true));
        if (_receipt.Current is { } receipt) result.Add(new DevicePrinter(ReceiptName, Texts.L("Bonprinter") + " · " + receipt.Name, false));
        if (_kitchen.Current is { } kitchen) result.Add(new DevicePrinter(KitchenName, Texts.L("Køkkenprinter") + " · " + kitchen.Name, false));
        if (_labels.Current is { } labels) result.Add(new DevicePrinter(LabelName, Texts.L("Labelprinter") + " · " + labels.Name, false));
        return result;
    }

    /// <summary>De nuværende opsætninger — til visning før næste hentning.</summary>
    public IReadOnlyList<LogicalPrinterSetting> Known() =>
        _outbox.GetSetting(CacheKey) is { } cached
            ? JsonSerializer.Deserialize<List<LogicalPrinterSetting>>(cached) ?? []
            : [];

    /// <summary>Tjenestens printere med denne kasses valg af fysisk printer — hentes fra Sapera,
    /// når kassen er online, ellers de senest kendte.</summary>
    public async Task<IReadOnlyList<LogicalPrinterSetting>> ListAsync()
    {
        // Offline, or with no stored workstation id, the cache is returned without any call; it is
        // also the fallback below when the call throws OfflineException, while other exceptions
        // propagate.
        if (!_access.IsOnline || WorkstationId is not { } workstation) return Known();

        try
        {
            // Everything runs in one session call: one request for all named printers, then one
            // settings request per printer, awaited one after another.
            List<LogicalPrinterSetting> fresh = await _access.Session.CallAsync(async clients =>
            {
                ILogicalPrinterApiServiceAsyncClient printers = clients.Resolve<ILogicalPrinterApiServiceAsyncClient>();
                ISettingsApiServiceAsyncClient settings = clients.Resolve<ISettingsApiServiceAsyncClient>();
                IList<LogicalPrinter> unwrapped = (await printers.GetAllLogicalPrintersAsync(new GetAllLogicalPrintersRequest()))
                    .UnwrapValue();
                List<LogicalPrinterSetting> result = [];
                // System printers sort first (key 0) and the rest after (key 1), each group by
                // display name, ignoring case in the current culture.
                foreach (LogicalPrinter printer in unwrapped
                             .OrderBy(it => !it.IsSystem ? 1 : 0)
                             .ThenBy(it => it.DisplayName, StringComparer.CurrentCultureIgnoreCase))
                {
                    List<SettingValue> values = (await settings.GetSettingValuesAsync(new GetSettingValuesRequest
                    {
                        CategorySystemName = CategoryPrefix + printer.SystemName,
                        LevelId = Level(workstation),
                        SettingSystemNames = [PhysicalPrinterSetting],
                    })).UnwrapValue();
                    // A missing or blank value becomes null, meaning no physical printer is
                    // chosen; a blank display name falls back to the system name.
                    string? physical = values.FirstOrDefault(it => it.SystemName == PhysicalPrinterSetting)?.StringValue;
                    result.Add(new LogicalPrinterSetting(printer.SystemName,
                        string.IsNullOrWhiteSpace(printer.DisplayName) ? printer.SystemName : printer.DisplayName,
                        string.IsNullOrWhiteSpace(physical) ? null : physical));
                }
                return result;
            });
            // The cache is replaced as a whole, so printers no longer returned by the server drop
            // out of it.
            _outbox.SetSetting(CacheKey, JsonSerializer.Serialize(fresh));
            return fresh;
        }
        catch (OfflineException) { return Known(); }
    }

    /// <summary>Gemmer den fysiske printer for denne kasses agent-workstation.</summary>
    public async Task SetAsync(string systemName, string? physicalName)
    {
        // Thrown even when online, because the server setting needs the workstation level.
        if (WorkstationId is not { } workstation)
            throw new InvalidOperationException(Texts.L("Kassen er ikke sat op som agent i Sapera endnu. Kræver forbindelse og login."));

        await _access.Session.CallAsync(async clients =>
        {
            ISettingsApiServiceAsyncClient settings = clients.Resolve<ISettingsApiServiceAsyncClient>();
            // A blank or null name resets the setting rather than storing an empty string.
            if (string.IsNullOrWhiteSpace(physicalName))
                (await settings.ResetSettingValueAsync(new ResetSettingValueCommand
                {
                    CategorySystemName = CategoryPrefix + systemName,
                    LevelId = Level(workstation),
                    SettingSystemName = PhysicalPrinterSetting,
                })).EnsureSuccess();
            else
                (await settings.SetSettingValueAsync(new SetSettingValueCommand
                {
                    CategorySystemName = CategoryPrefix + systemName,
                    LevelId = Level(workstation),
                    SettingSystemName = PhysicalPrinterSetting,
                    ModelUpdates = [new SetStringSettingValueModelUpdate { Value = physicalName }],
                })).EnsureSuccess();
            // The returned value is discarded.
            return true;
        });

        // The cache is patched only after the server call succeeded; if the system name is not in
        // the cache, nothing is added until the next ListAsync.
        _outbox.SetSetting(CacheKey, JsonSerializer.Serialize(Known().Select(it =>
            it.SystemName == systemName ? it with { PhysicalName = string.IsNullOrWhiteSpace(physicalName) ? null : physicalName } : it).ToList()));
    }

    /// <summary>Udskriver et dokument til tjenestens printer — <c>null</c> når det er sket,
    /// ellers den tekst der skal vises.</summary>
    public async Task<string?> PrintAsync(ReportDocument document, bool withDialog = false)
    {
        // Dokumentets egen printer, ellers den fysiske printer valgt for dets navngivne printer, ellers A4-printeren.
        string? physical = document.PhysicalPrinter
                           ?? Known().FirstOrDefault(it => it.SystemName == (document.LogicalPrinter ?? "A4"))?.PhysicalName
                           ?? (_a4.IsConfigured ? A4Name : null);
        // Example of the lookup above: a document with no PhysicalPrinter and no LogicalPrinter
        // looks up "A4" in the cache; if that entry has no PhysicalName and the A4 printer is
        // configured, the target becomes A4Name. With AskEveryTime set, fixed printers are skipped
        // entirely.
        if (!AskEveryTime)
        {
            // withDialog forces the dialog only when the device has one; without a dialog, the
            // fixed printer is still tried.
            if (!withDialog || Dialog is null)
            {
                // A non-null result from the A4 printer is a failure and falls through to the
                // named-printer check and then the dialog.
                if (physical == A4Name && _a4.IsConfigured && await _a4.PrintAsync(document, document.Copies) is null) return null;
                // The name must match one of the device's named printers, ignoring case; otherwise
                // this also falls through to the dialog.
                if (physical is { Length: > 0 } name && Named is { } named
                    && named.Printers.Contains(name, StringComparer.OrdinalIgnoreCase)
                    && await named.PrintAsync(document, name, document.Copies) is null) return null;
            }
        }
        // Ellers udskriftsdialogen, hvis enheden har en.
        return Dialog is { } dialog
            ? await dialog.PrintAsync(document)
            : Texts.L("Enheden har ingen printer til A4-udskrifter.");
    }

    /// <summary>
    /// Missing or non-numeric values give null, which stops ListAsync from calling the server and
    /// makes SetAsync throw.
    /// </summary>
    private int? WorkstationId =>
        int.TryParse(_outbox.GetSetting("agent_workstation_id"), out int id) ? id : null;

    /// <summary>Indstillingsniveauet for kassens agent-workstation.</summary>
    private static LevelId Level(int workstation) => new() { Id = workstation, TypeSystemName = WorkstationLevel };
}
