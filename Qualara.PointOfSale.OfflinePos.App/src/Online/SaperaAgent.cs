/*
 * Keeps this point-of-sale app registered and connected to Sapera as an agent, and prints what
 * Sapera pushes to it over a SignalR hub. EnsureConnectedAsync is the entry point: under a
 * one-slot gate it registers once through the API, storing the profile, instance and workstation
 * ids as outbox settings, then builds and starts the hub and announces its connection id. Pushed
 * messages arrive in OnPush, which records the message type and hands each print request to a
 * handler that runs unawaited, checks the payload's profile, prints, and writes the printer result
 * or exception message into LastError. Changed tells listeners that connection state, LastError or
 * LastMessage may have moved.
 */
using System.Globalization;
using Qualara.Core.Contract.Api;
using Qualara.PointOfSale.OfflinePos.App.Printing;
using Qualara.PointOfSale.OfflinePos.App.Sales;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.Web.ServiceClients;
using Qualara.Reports.Web.ServiceClients;
using ExhaustiveMatching;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>The app's one session with Sapera as a connected agent.</summary>
/// <remarks>
/// The app registers as an agent, announces its hub connection, and prints the reports, label
/// drafts, exchange labels and shipment labels that Sapera pushes to this agent.
/// </remarks>
public sealed class SaperaAgent : IAsyncDisposable
{
    /// <summary>The setting key under which the registered profile id lives.</summary>
    public const string ProfileIdKey = "agent_profile_id";
    /// <summary>
    /// Written by RegisterAsync and read back by AnnounceAsync as the instance id sent with every
    /// announcement.
    /// </summary>
    private const string InstanceIdKey = "agent_instance_id";
    /// <summary>
    /// Caches the chosen workstation name, so the name fixed before the first registration stays
    /// the same afterwards.
    /// </summary>
    private const string WorkstationNameKey = "agent_workstation_name";
    /// <summary>
    /// Written by RegisterAsync; this class itself never reads it back.
    /// </summary>
    public const string WorkstationIdKey = "agent_workstation_id";
    private readonly RegisterAccess _access;
    private readonly Outbox _outbox;
    private readonly DeviceIdentity _identity;
    private readonly PosDeviceOptions _options;
    private readonly IServiceProvider _services;
    private readonly TimeProvider _time;
    private readonly ILogger<SaperaAgent> _logger;
    /// <summary>
    /// One slot, so concurrent EnsureConnectedAsync calls run one after another and cannot both
    /// register or both build a hub.
    /// </summary>
    private readonly SemaphoreSlim _gate;
    private HubConnection? _hub;
    /// <summary>
    /// The handler registration for "pushNotification"; it is replaced whenever ConnectAsync builds
    /// a new hub.
    /// </summary>
    private IDisposable? _pushSubscription;
    /// <summary>
    /// Makes the settings sync start at most once for the lifetime of this instance, even across
    /// reconnects.
    /// </summary>
    private bool _settingsSynced;
    public SaperaAgent(RegisterAccess access, Outbox outbox, DeviceIdentity identity, PosDeviceOptions options, IServiceProvider services, TimeProvider time, ILogger<SaperaAgent> logger)
    {
        (_access, _outbox, _identity, _options, _services, _time, _logger) = (access, outbox, identity, options, services, time, logger);
        // Created with one free slot, so the first WaitAsync enters immediately.
        _gate = new SemaphoreSlim(1, 1);
    }
    /// <summary>Fires when the state changes, on whichever thread the connection drops on.</summary>
    public event Action? Changed;
    /// <summary>Sapera's assistant sent an intermediate reply in a chat.</summary>
    public event Action<int, string>? AssistantReplied;
    /// <summary>The registered profile, or empty before the first registration.</summary>
    public int? ProfileId =>
        int.TryParse(_outbox.GetSetting(ProfileIdKey), NumberStyles.Integer,
            CultureInfo.InvariantCulture, out var id) ? id : null;
    /// <summary>Whether the hub link is currently established.</summary>
    public bool IsConnected => _hub?.State == HubConnectionState.Connected;
    /// <summary>Why the link is not up, in plain words.</summary>
    public string? LastError { get; private set; }
    /// <summary>The last message Sapera sent this app, for showing a cashier something happened.</summary>
    public string? LastMessage { get; private set; }
    /// <summary>
    /// Empty or absent until RegisterAsync has stored the value the server returned.
    /// </summary>
    private string InstanceId => _outbox.GetSetting(InstanceIdKey);
    /// <summary>
    /// Chosen once and then stored, so later reads return the same name even after ProfileId exists
    /// or the device name changes.
    /// </summary>
    private string WorkstationName
    {
        get
        {
            // A stored non-empty name wins over anything derived below.
            var stored = _outbox.GetSetting(WorkstationNameKey);
            if (stored is { Length: > 0 }) return stored;
            // The fallback uses the cash register name, or else the first 8 hex digits of the
            // device id; a register named "Kasse 2" gives "Sapera App Kasse 2".
            var name = "Sapera App " + (_identity.CashRegisterName
                ?? _identity.DeviceId.ToString("N")[..8]);
            // Before the first registration, a configured device name names the workstation.
            var value = ProfileId is null && !string.IsNullOrWhiteSpace(_options.DeviceName)
                ? _identity.CashRegisterName is null
                    ? $"Sapera Go · {_options.DeviceName.Trim()}"
                    : $"Sapera Go · {_options.DeviceName.Trim()} ({_identity.CashRegisterName})"
                : name;
            // Stored at once, so RegisterAsync and AnnounceAsync send the same name to Sapera.
            // With the device name " Till 1 " and a register "Kasse 2", the value is "Sapera Go ·
            // Till 1 (Kasse 2)".
            _outbox.SetSetting(WorkstationNameKey, value);
            return value;
        }
    }
    /// <summary>Registers this app as an agent, if it has not, and establishes the hub link.</summary>
    public async Task EnsureConnectedAsync()
    {
        // Without a login there is no session to call, so the method returns without touching
        // LastError or raising Changed.
        if (!_access.IsLoggedIn) return;
        await _gate.WaitAsync();
        try
        {
            // Registration happens only while no profile id is stored; once RegisterAsync has
            // saved it, later calls skip straight to connecting.
            if (ProfileId is null) await RegisterAsync();
            // A hub that is reconnecting or closed counts as not connected, so ConnectAsync
            // replaces it with a fresh one.
            if (!IsConnected) await ConnectAsync();
            // Cleared only when both steps succeeded; a failure jumps to the catch, which sets it
            // instead.
            LastError = null;
            // These run once the link is up and are not awaited.
            if (!_settingsSynced)
            {
                // The flag is set before the call, so even if the sync fails it is not started
                // again by a later connect.
                _settingsSynced = true;
                _services.GetRequiredService<AgentSettings>().SyncAsync();
            }
            // Unlike the settings sync, this is started on every successful connect; the
            // installation registration decides for itself whether it is due.
            _services.GetRequiredService<InstallationRegistration>().RegisterIfDueAsync();
        }
        catch (Exception exception) when (
            exception is not OutOfMemoryException)
        {
            _logger.LogWarning(exception, "The agent could not connect");
            // An offline failure becomes a fixed localized text; any other keeps only the first
            // line of its message, so "Timeout\n at ..." shows as "Timeout".
            LastError = exception is OfflineException
                ? Texts.L("Sapera kan ikke nås")
                : exception.Message.Split('\n')[0].Trim();
        }
        finally
        {
            // Released before Changed is raised, so a listener that calls back into
            // EnsureConnectedAsync does not wait on this call's own slot.
            _gate.Release();
            Changed?.Invoke();
        }
    }
    /// <summary>
    /// Has Sapera generate exchange labels for this agent and returns their numbers; the
    /// printing is left to this app.
    /// </summary>
    public async Task<IReadOnlyList<ExchangeLabelNumber>> GenerateExchangeLabelsAsync(int count, bool perInstance = false)
    {
        // Connection failures do not throw here; they are caught inside EnsureConnectedAsync and
        // show up only through LastError and IsConnected.
        await EnsureConnectedAsync();
        // Both a stored profile and a live link are required, because Sapera generates the labels
        // for a connected agent profile.
        if (ProfileId is not { } profileId || !IsConnected)
            throw new InvalidOperationException(LastError is { } error
                ? Texts.LF("Kassen er ikke forbundet til Sapera som agent: {0}", error)
                : Texts.L("Kassen er ikke forbundet til Sapera som agent."));
        // One model is sent, so for count 3 and perInstance false Sapera is asked for 3 labels of
        // the per-sale-item kind.
        var result = await _access.Session.CallAsync(async clients =>
            (await clients.Resolve<IExchangeLabelApiServiceAsyncClient>().GenerateExchangeLabelsAsync(
                new GenerateExchangeLabelsCommand
                {
                    AgentProfileId = profileId,
                    Models = new List<GenerateExchangeLabelsModel>
                    {
                        new()
                        {
                            Quantity = count, Kind = perInstance ? ExchangeLabelKind.ExchangeLabelPerInstance : ExchangeLabelKind.ExchangeLabelPerSaleItem,
                            // Printing is this app's to do, so Sapera is told not to.
                            IsPrintNeeded = false.ToOptional(),
                        },
                    },
                })).UnwrapValue());
        // On success the labels of all returned items are flattened into one list of id,
        // identifier and numeric identifier; each known failure code becomes a localized
        // exception.
        return result.Code switch
        {
            GenerateExchangeLabelsResultCode.Success => [.. result.Items
                .SelectMany(it => it.ExchangeLabels)
                .Select(it => new ExchangeLabelNumber(it.Id, it.Identifier, it.NumericIdentifier))],
            GenerateExchangeLabelsResultCode.AgentNotConnected => throw new InvalidOperationException(
                Texts.L("Sapera ser ikke kassen som forbundet agent. Prøv igen om lidt.")),
            GenerateExchangeLabelsResultCode.PrinterNameNotDefined =>
                throw new InvalidOperationException(Texts.L("Sapera mangler en printer til byttemærker.")),
            _ => throw ExhaustiveMatch.Failed(result.Code),
        };
    }
    public async ValueTask DisposeAsync()
    {
        // The hub is disposed first, then its handler subscription, then the gate.
        if (_hub is { } hub) await hub.DisposeAsync();
        _pushSubscription?.Dispose();
        _gate.Dispose();
    }
    /// <summary>
    /// Stores the three ids the server returns; called only from EnsureConnectedAsync while the
    /// gate is held.
    /// </summary>
    private async Task RegisterAsync()
    {
        // Reading WorkstationName here fixes and stores the name while ProfileId is still empty,
        // so a configured device name is used.
        var result = await _access.Session.CallAsync(async clients =>
            (await clients.Resolve<IAgentAppConnectionApiServiceAsyncClient>().InitAgentAsync(
                new InitAgentCommand
                {
                    OrganizationalUnitId = _options.OrganizationalUnitId,
                    WorkstationName = WorkstationName,
                    ProfileUniqueId = _identity.DeviceId.ToString("N").ToOptional(),
                })).UnwrapValue());
        // Written with the invariant culture, matching the invariant parse in ProfileId, so the id
        // round-trips on any locale.
        _outbox.SetSetting(ProfileIdKey, result.ProfileId.ToString(CultureInfo.InvariantCulture));
        _outbox.SetSetting(InstanceIdKey, result.InstanceId);
        _outbox.SetSetting(WorkstationIdKey, result.WorkstationId.ToString(CultureInfo.InvariantCulture));
    }
    /// <summary>
    /// Builds a new hub each time, so it must run under the gate, where no other call can swap _hub
    /// meanwhile.
    /// </summary>
    private async Task ConnectAsync()
    {
        // The hub sits on the same host as the API. The session is checked first.
        await _access.Session.CheckAsync();
        // The gateway address comes from the login, which the session check has just confirmed.
        var login = _access.Session.Login
            ?? throw new InvalidOperationException(
                Texts.L("Kassen er ikke logget på Sapera."));
        // An earlier hub is disposed before the replacement is built, so two live connections
        // never run side by side.
        if (_hub is { } previous) await previous.DisposeAsync();
        // The token is read from the current login each time the hub asks for one, so reconnects
        // send whatever token the session holds then.
        _hub = new HubConnectionBuilder()
            // The hub speaks the Newtonsoft JSON protocol.
            .WithUrl(login.GatewayUrl.TrimEnd('/') + "/signalr",
                options => options.AccessTokenProvider = () =>
                    Task.FromResult<string?>(_access.Session.Login?.Token))
            .AddNewtonsoftJsonProtocol()
            .WithAutomaticReconnect()
            .Build();
        // The old handler is removed before the new one is added, so one push is never handled
        // twice.
        _pushSubscription?.Dispose();
        _pushSubscription = _hub.On<JObject>("pushNotification", OnPush);
        // Every new connection id has to be announced again, because Sapera tracks the
        // profile by the connection that carries it.
        _hub.Reconnected += async _ =>
        {
            await AnnounceAsync();
            Changed?.Invoke();
        };
        // A close after automatic reconnect has given up only raises Changed; the next
        // EnsureConnectedAsync sees IsConnected false and builds a new hub.
        _hub.Closed += _ =>
        {
            Changed?.Invoke();
            return Task.CompletedTask;
        };
        // The connection id exists only after the start, so the announcement has to come after it.
        await _hub.StartAsync();
        await AnnounceAsync();
    }
    private async Task AnnounceAsync()
    {
        // Returns silently if the hub has no connection id yet or registration has not stored a
        // profile or instance id.
        if (_hub?.ConnectionId is not { } connectionId || ProfileId is not { } profileId || InstanceId is not { } instanceId) return;
        // The assembly version is sent as both app and terminal version, with "1.0" when the
        // assembly carries none.
        var version = typeof(SaperaAgent).Assembly.GetName().Version?.ToString() ?? "1.0";
        // Both announcement calls run in one session call, the app instance registration before
        // the link to the local agent.
        await _access.Session.CallAsync(async clients =>
        {
            (await clients.Resolve<IAgentAppConnectionApiServiceAsyncClient>().RegisterAppInstanceAsync(
                new RegisterAppInstanceCommand
                {
                    InstanceId = instanceId,
                    InstallationId = _identity.DeviceId.ToString("N"),
                    ConnectionId = connectionId,
                    AppVersion = version,
                    OuId = _options.OrganizationalUnitId,
                    TerminalAppName = "Sapera Go",
                    TerminalAppVersion = version,
                    MachineName = WorkstationName,
                    AppStatuses = [],
                })).EnsureSuccess();
            (await clients.Resolve<IAgentClientConnectionApiServiceAsyncClient>().ConnectToLocalAgentAsync(
                new ConnectToLocalAgentCommand
                {
                    ConnectionId = connectionId,
                    DecviceId = _identity.DeviceId.ToString("N"),
                    AgentProfileId = profileId,
                })).EnsureSuccess();
            // The value only satisfies the session call's result type; nothing reads it.
            return true;
        });
    }
    /// <summary>
    /// Runs on the hub's receive path; print work is started but not awaited, so the callback
    /// returns before printing finishes.
    /// </summary>
    private void OnPush(JObject message)
    {
        // Every push, even one with no data or an unknown type, becomes LastMessage and raises
        // Changed.
        LastMessage = Text(message, "MessageType");
        Changed?.Invoke();
        var data = Text(message, "MessageData");
        // A message without data is recorded but triggers no action.
        if (data is null) return;
        if (LastMessage == "AssistantIntermediateReply")
        {
            // An intermediate reply is passed on only if it has an integer chat id and a text;
            // otherwise it is dropped.
            var reply = JObject.Parse(data);
            if (reply.GetValue("ChatId",
                    StringComparison.OrdinalIgnoreCase)?.Value<int?>() is { } chatId
                && Text(reply, "Text") is { } replyText)
                AssistantReplied?.Invoke(chatId, replyText);
            return;
        }
        // Unknown message types fall through with no action beyond the LastMessage update above.
        switch (LastMessage)
        {
            case "PrintReportsMessage":
                // Each handler catches its own failures into LastError, so the discarded task is
                // not awaited here.
                _ = PrintReportsAsync(JObject.Parse(data));
                break;
            case "DirectPrintLabelDraftMessage":
                _ = PrintLabelDraftAsync(JObject.Parse(data));
                break;
            case "DirectPrintExchangeLabelsMessage":
                _ = PrintExchangeLabelsAsync(JObject.Parse(data));
                break;
            case "PrintShipmentLabelMessage":
                _ = PrintShipmentLabelsAsync(JObject.Parse(data));
                break;
        }
    }
    /// <summary>A label draft from Sapera, on the label printer.</summary>
    private async Task PrintLabelDraftAsync(JObject payload)
    {
        try
        {
            // A payload for another profile returns early, leaving LastError unchanged and raising
            // no Changed.
            if (!ForThisProfile(payload)) return;
            // A missing draft or entry list yields no labels, and then LastError is simply
            // cleared.
            var entries = (payload.GetValue("LabelDraft", StringComparison.OrdinalIgnoreCase)
                    as JObject)?
                .GetValue("LabelDraftEntries", StringComparison.OrdinalIgnoreCase)?
                .OfType<JObject>() ?? [];
            static (LabelData Label, int Quantity) ToLabel(JObject entry)
            {
                var product = entry.GetValue("Product", StringComparison.OrdinalIgnoreCase) as JObject;
                var variant = entry.GetValue("ProductVariant", StringComparison.OrdinalIgnoreCase) as JObject;
                // The price is taken from the entry itself first, then the variant's current sales
                // price, then the product's current sales price.
                var price = Number(entry, "LabelDraftEntrySalesPrice")
                    ?? Number(entry.GetValue("VariantCurrentSalesPriceResult",
                        StringComparison.OrdinalIgnoreCase) as JObject, "SalesPrice")
                    ?? Number(entry.GetValue("CurrentSalesPriceResult",
                        StringComparison.OrdinalIgnoreCase) as JObject, "SalesPrice");
                // The ordinal price comes only from the product's current sales price result.
                var ordinal = Number(entry.GetValue("CurrentSalesPriceResult",
                    StringComparison.OrdinalIgnoreCase) as JObject, "OrdinalSalesPrice");
                // The variant's name is preferred over the product's as the display name; empty
                // text stands in when both are missing.
                var label = new LabelData(
                    Text(product, "Identifier") ?? "",
                    Text(variant, "DisplayName") ?? Text(product, "DisplayName") ?? "",
                    Text(entry, "BarCode"), price, ordinal,
                    Text(variant, "Identifier"), Text(variant, "DisplayName"), null);
                // A missing quantity means one label, and Math.Max turns 0 or a negative value
                // into 1 as well.
                var quantity = (int?)entry.GetValue("Quantity",
                    StringComparison.OrdinalIgnoreCase) ?? 1;
                return (label, Math.Max(quantity, 1));
            }
            var labels = entries.Select(ToLabel).ToList();
            // The printer's result becomes the new LastError; an empty draft sets it to null
            // without printing.
            LastError = labels.Count == 0
                ? null
                : await _services.GetRequiredService<LabelPrinter>()
                    .PrintAsync(labels);
        }
        catch (Exception exception) when (exception is not OutOfMemoryException)
        {
            _logger.LogWarning(exception, "A message from Sapera was not handled");
            // Only the message is kept, and Changed below still fires so the cashier sees the
            // failure.
            LastError = exception.Message;
        }
        Changed?.Invoke();
    }
    private async Task PrintExchangeLabelsAsync(JObject payload)
    {
        try
        {
            if (!ForThisProfile(payload)) return;
            // Labels are read from the print operation's "Labels" array; anything that is not an
            // object is skipped.
            var entries = (payload.GetValue("PrintOperation", StringComparison.OrdinalIgnoreCase)
                    as JObject)?
                .GetValue("Labels", StringComparison.OrdinalIgnoreCase)?
                .OfType<JObject>() ?? [];
            // Missing fields get defaults: numeric id 0, quantity 1, amount 0, and the current
            // local time for the sale date; the valid-to date stays null.
            var labels = entries.Select(it => new ExchangeLabelData(
                    Text(it, "Identifier") ?? "",
                    (int?)it.GetValue("NumericIdentifier", StringComparison.OrdinalIgnoreCase) ?? 0,
                    Text(it, "ProductIdentifier"), Text(it, "ProductDisplayName"),
                    Text(it, "SaleIdentifier"),
                    Number(it, "Quantity") ?? 1, Number(it, "Amount") ?? 0,
                    (DateTimeOffset?)it.GetValue("SaleCreatedAt",
                        StringComparison.OrdinalIgnoreCase) ?? _time.GetLocalNow(),
                    (DateTimeOffset?)it.GetValue("ValidToDate",
                        StringComparison.OrdinalIgnoreCase)))
                .ToList();
            // With no labels nothing is printed, and the early return leaves LastError and Changed
            // untouched.
            if (labels.Count == 0) return;
            var printer = _services.GetRequiredService<LabelPrinter>();
            // The label layout comes from the stored "PosExchangeLabel" settings and is rendered
            // to ZPL at the printer's dots per millimetre.
            var settings = _services.GetRequiredService<SnapshotCatalog>()
                .LoadSettings("PosExchangeLabel");
            LastError = await printer.PrintZplAsync(
                settings.ExchangeLabelFormat().ToExchangeZpl(labels, printer.DotsPerMm));
        }
        catch (Exception exception) when (exception is not OutOfMemoryException)
        {
            _logger.LogWarning(exception, "A message from Sapera was not handled");
            LastError = exception.Message;
        }
        Changed?.Invoke();
    }
    /// <summary>Whether a payload is for this agent; one that names no profile is for every agent.</summary>
    private bool ForThisProfile(JObject payload) =>
        payload.GetValue("AgentProfileId",
            StringComparison.OrdinalIgnoreCase)?.Value<int?>() is not int id
        || id == ProfileId;
    /// <summary>
    /// Only JSON numbers count, so a price sent as the string "12.5" gives null and the next
    /// fallback is tried.
    /// </summary>
    private static decimal? Number(JObject? value, string name) =>
        value?.GetValue(name, StringComparison.OrdinalIgnoreCase) is { Type:
            JTokenType.Integer or JTokenType.Float } number ? number.Value<decimal>() : null;
    private async Task PrintReportsAsync(JObject payload)
    {
        try
        {
            if (!ForThisProfile(payload)) return;
            var reports = _services.GetRequiredService<ReportPrints>();
            var printers = _services.GetRequiredService<LogicalPrinters>();
            // Requisitions are rendered and printed one after another; LastError keeps the result
            // of the last one, and an exception stops the rest.
            foreach (var entry in payload.GetValue("PrintReportRequisitions",
                         StringComparison.OrdinalIgnoreCase)?.OfType<JObject>() ?? [])
            {
                // A missing report id becomes 0 and is passed on to rendering as it is.
                var reportId = entry.GetValue("ReportId",
                        StringComparison.OrdinalIgnoreCase)?.Value<int?>() ?? 0;
                var parameters = entry.GetValue("Parameters",
                        StringComparison.OrdinalIgnoreCase)?
                    .ToObject<List<ReportParameterValue>>() ?? [];
                // The rendered document is copied with the requested physical printer, which may
                // be null.
                var document = await reports.RenderAsync(
                    reportId, Texts.L("Udskrift fra Sapera"), parameters,
                    Text(entry, "CultureName")) with
                {
                    PhysicalPrinter = Text(entry, "PhysicalPrinterName"),
                };
                // The quantity becomes the copy count, at least 1, so a quantity of 0 still prints
                // once.
                LastError = await printers
                    .PrintAsync(document with { Copies = Math.Max(1,
                        entry.GetValue("Quantity",
                            StringComparison.OrdinalIgnoreCase)?.Value<int?>() ?? 1) });
            }
        }
        catch (Exception exception) when (exception is not OutOfMemoryException)
        {
            _logger.LogWarning(exception, "A message from Sapera was not handled");
            LastError = exception.Message;
        }
        Changed?.Invoke();
    }
    private async Task PrintShipmentLabelsAsync(JObject payload)
    {
        try
        {
            if (!ForThisProfile(payload)) return;
            // With no label ids, the early return below skips the shipping call entirely.
            var labelIds = payload.GetValue("ShipmentLabelIds",
                    StringComparison.OrdinalIgnoreCase)?
                .ToObject<List<int>>() ?? [];
            if (labelIds.Count == 0) return;
            var shipping = _services.GetRequiredService<Shipping>();
            var printers = _services.GetRequiredService<LogicalPrinters>();
            // Each label is printed as its own document, and LastError ends up with the result of
            // the last print.
            foreach (var label in await shipping.LabelsAsync(labelIds))
                LastError = await printers.PrintAsync(
                    new ReportDocument(Texts.L("Forsendelseslabel"), label));
        }
        catch (Exception exception) when (exception is not OutOfMemoryException)
        {
            _logger.LogWarning(exception, "A message from Sapera was not handled");
            LastError = exception.Message;
        }
        Changed?.Invoke();
    }
    /// <summary>
    /// Looks the field up ignoring case and converts it to a string; a missing object or field
    /// gives null.
    /// </summary>
    private static string? Text(JObject? value, string name) =>
        value?.GetValue(name, StringComparison.OrdinalIgnoreCase) is { } token
            ? token.Value<string>()
            : null;
}
