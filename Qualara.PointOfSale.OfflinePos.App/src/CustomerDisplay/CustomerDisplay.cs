/*
 * Pushes the current sale to an external customer screen over a raw TCP listener, as "data:"
 * frames in server-sent-event form. The enabled flag, idle URL and port are stored as outbox
 * settings. Configure writes these settings and restarts the listener, and Start binds only when
 * the display is enabled. Show builds a DisplayState from a sale session, ShowCompleted reuses the
 * last published sale state for an eight-second thanks screen, and self-service changes republish
 * the sale state with the current self-service view. Each publish serializes the state once and
 * writes it to every listed client writer under one lock.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using Qualara.PointOfSale.OfflinePos.App.Sales;
using Qualara.PointOfSale.OfflinePos.App.SelfService;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.App.CustomerDisplay;

/// <summary>
/// Streamer den aktuelle salgsstate til en ekstern kundeskærm. Første version er bevidst
/// ikke-påtrængende: idle-side, aktiv kurv og kort takke-skærm efter betaling lukket.
/// </summary>
public sealed partial class CustomerDisplay : IDisposable
{
    /// <summary>
    /// Keys for the outbox settings. The enabled flag counts only when the stored value is exactly
    /// "true".
    /// </summary>
    const string EnabledKey = "display_enabled";
    const string IdleUrlKey = "display_idle_url";
    const string PortKey = "display_port";
    /// <summary>
    /// Web defaults give camelCase property names, which is why the hand-written reload frame uses
    /// "mode".
    /// </summary>
    static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web);

    /// <summary>"Sæt på skærmen" går til den kasseterminal der vises lige nu.</summary>
    public void Claim(object screen) => _owner = screen;

    /// <summary>
    /// This is a reference comparison, so only the exact object passed to Claim counts as owner.
    /// </summary>
    public bool Owns(object screen) => _owner == screen;

    readonly Outbox _outbox;
    readonly CustomerSelfService _selfService;
    readonly StoreLogo _logo;
    readonly CustomerDisplayPage _page;
    /// <summary>
    /// Shared by Send and Stop, and only touched under _gate.
    /// </summary>
    readonly List<StreamWriter> _clients = [];
    readonly object _gate = new();
    TcpListener? _listener;
    CancellationTokenSource? _stop;
    CancellationTokenSource? _thanks;
    object? _owner;
    /// <summary>
    /// Starts as idle with zero totals, so the mode checks in Show and OnSelfServiceChanged work
    /// before the first publish.
    /// </summary>
    DisplayState _state = new("idle", "", null, [], 0, 0, 0, 0);
    /// <summary>
    /// Only Publish sets this, and only for "sale" states. ShowCompleted needs it.
    /// </summary>
    DisplayState? _lastSale;

    public CustomerDisplay(Outbox outbox, CustomerSelfService selfService, StoreLogo logo, CustomerDisplayPage page)
    { _outbox = outbox; _selfService = selfService; _logo = logo; _page = page; _selfService.Changed += OnSelfServiceChanged; }

    public bool IsEnabled => _outbox.GetSetting(EnabledKey) == "true";
    public string? IdleUrl => _outbox.GetSetting(IdleUrlKey);
    /// <summary>
    /// A missing or unparsable setting falls back to 5280.
    /// </summary>
    public int Port => int.TryParse(_outbox.GetSetting(PortKey), CultureInfo.InvariantCulture, out var p) ? p : 5280;
    public bool IsRunning => _listener is not null;
    public string? Error { get; private set; }
    public IReadOnlyList<string> Addresses => [..NetworkInterface.GetAllNetworkInterfaces()
        .Where(it => it.OperationalStatus == OperationalStatus.Up && it.NetworkInterfaceType != NetworkInterfaceType.Loopback)
        .SelectMany(it => it.GetIPProperties().UnicastAddresses)
        .Where(it => it.Address.AddressFamily == AddressFamily.InterNetwork)
        .Select(it => $"http://{it.Address}:{Port}/")];

    public void UsePort(int port) => _outbox.SetSetting(PortKey, port.ToString(CultureInfo.InvariantCulture));

    public void Configure(bool enabled, string? idleUrl)
    {
        _outbox.SetSetting(EnabledKey, enabled ? "true" : "false");
        // A blank or whitespace URL is stored as null. Any other URL is stored trimmed.
        _outbox.SetSetting(IdleUrlKey, string.IsNullOrWhiteSpace(idleUrl) ? null : idleUrl.Trim());
        // Stop must come first, because Start does nothing while a listener exists, so a new port
        // would otherwise never be bound.
        Stop(); if (enabled) Start(); else Error = null;
    }

    public void Start()
    {
        if (!IsEnabled || _listener is not null) return;
        var listener = new TcpListener(IPAddress.Any, Port);
        // If the bind fails, for example because the port is taken, _listener stays null,
        // IsRunning stays false and Error carries the message.
        try { listener.Start(); }
        catch (SocketException ex) { listener.Dispose(); Error = Texts.LF("Kundeskærmen kunne ikke starte på port {0}: {1}", Port, ex.Message); return; }
        _stop?.Dispose(); _stop = new(); _listener?.Dispose(); _listener = listener;
        // The accept loop is not awaited. It ends when Stop cancels this token.
        _ = AcceptAsync(listener, _stop.Token);
        Error = null;
    }

    public void Show(SaleSession sale, string storeName)
    {
        if (!IsRunning) return;
        // Return lines are shown with a negated amount. A discount note appears only when the line
        // discount is positive.
        var lines = sale.Lines.Select(it => new DisplayLine(it.DisplayName, it.Quantity, it.IsReturn ? -it.Amount : it.Amount, it.DiscountAmount > 0 ? Texts.LCF("Rabat {0:N2}", it.DiscountAmount) : null, it.IsReturn)).ToList();
        var paid = sale.Payments.Sum(it => it.Amount);
        // An empty basket arriving while the thanks screen is up leaves the thanks screen in place
        // instead of jumping to idle.
        if (lines.Count == 0 && _state.Mode == "thanks") return;

        // Any real update cancels the pending idle timer, so it cannot overwrite the new screen.
        _thanks?.Cancel();
        _state = lines.Count > 0
            ? new("sale", storeName, IdleUrl, lines, sale.Totals.TotalWithDiscount, sale.Lines.Sum(it => it.DiscountAmount + it.GlobalDiscountPart), paid, sale.ChangeToGive)
            {
                Points = sale.Customer is null || sale.EstimatedLoyaltyPoints is not { } estimated
                    ? null : new DisplayPoints(sale.Customer.LoyaltyPoints.GetValueOrDefault(), estimated),
                SelfService = _selfService.View
            }
            : new("idle", storeName, IdleUrl, [], 0, 0, 0, 0);
        Publish(_state);
    }

    public void ShowCompleted(string storeName)
    {
        // The thanks screen copies total, paid and change from the last sale state. For example,
        // total 100 and paid 120 show change 20.
        if (!IsRunning || _lastSale is not { } paid) return;
        Publish(new("thanks", storeName, IdleUrl, [], paid.Total, 0, paid.Paid, paid.Change)
            { Points = paid.Points });
        // Cancels the previous timer so that only the newest one can return the screen to idle.
        _thanks?.Cancel(); _thanks?.Dispose();
        var cts = _thanks = new();
        // ContinueWith runs even after cancellation, so the IsCanceled check is what stops a stale
        // idle publish.
        Task.Delay(TimeSpan.FromSeconds(8), cts.Token).ContinueWith(task =>
        { if (!task.IsCanceled) Publish(new("idle", storeName, IdleUrl, [], 0, 0, 0, 0)); }, TaskScheduler.Default);
    }

    public void Dispose()
    { _selfService.Changed -= OnSelfServiceChanged; Stop(); _thanks?.Dispose(); }

    void Stop()
    {
        // The token is cancelled before the listener stops, so the accept loop's resulting
        // exception leads to a break.
        _stop?.Cancel(); _listener?.Stop(); _listener?.Dispose(); _listener = null; _stop?.Dispose(); _stop = null;
        lock (_gate) _clients.Clear();
    }

    /// <summary>Kundeskærmen spejler den selv-betjenende kundes skærme, mens hun er i gang.</summary>
    void OnSelfServiceChanged()
    {
        // Idle and thanks screens are not replaced by self-service changes.
        if (IsRunning && _state.Mode == "sale")
            Publish(_state with { SelfService = _selfService.View });
    }

    public void Reload() { if (IsRunning) Send("data: {\"mode\":\"reload\"}\n\n"); }
    /// <summary>
    /// Each frame is "data: " plus one JSON line, followed by a blank line.
    /// </summary>
    void Publish(DisplayState state) { _state = state; if (state.Mode == "sale") _lastSale = state; Send($"data: {JsonSerializer.Serialize(state, Json)}\n\n"); }

    void Send(string message)
    {
        // Iterates over a copy so that failing writers can be removed during the loop.
        lock (_gate)
            foreach (var writer in _clients.ToList())
                try { writer.Write(message); writer.Flush(); }
                catch (IOException) { _clients.Remove(writer); }
                catch (ObjectDisposedException) { _clients.Remove(writer); }
    }

    async Task AcceptAsync(TcpListener listener, CancellationToken stop)
    {
        while (!stop.IsCancellationRequested)
        {
            TcpClient client;
            try { client = await listener.AcceptTcpClientAsync(stop); }
            catch (Exception ex) when (ex is OperationCanceledException or SocketException or ObjectDisposedException) { break; }
            _ = ServeAsync(client, stop);
        }
    }

    /// <summary>Kundens selv-betjening, kaldt direkte.</summary>
    object SelfServiceAction(string path, string body)
    {
        // Outside Display mode, every path answers "closed" without parsing the body.
        if (_selfService.Mode != SelfServiceMode.Display) return new { ok = "closed" };
        try
        {
            // An empty body is parsed as an empty object.
            using var document = JsonDocument.Parse(body.Length == 0 ? "{}" : body);
            var root = document.RootElement;
            switch (path)
            {
                case "/self/lookup":
                    return _selfService.LookUp(Str("phone") ?? "");
                case "/self/signup":
                    return _selfService.SignUp(new(Str("name") ?? "", Str("phone") ?? "", Str("email"),
                        Bool("joinsClub"), Bool("isConsentReceived")));
                case "/self/skip":
                    _selfService.Skip();
                    return new { ok = "skipped" };
                case "/self/back":
                    _selfService.Back();
                    return new { ok = "back" };
                default:
                    return new { ok = "unknown" };
            }
            // Non-string values read as null. Bool is true only for a JSON true, not for the
            // string "true".
            string? Str(string name) => root.TryGetProperty(name, out var e) && e.ValueKind == JsonValueKind.String ? e.GetString() : null;
            bool Bool(string name) => root.TryGetProperty(name, out var e) && e.ValueKind == JsonValueKind.True;
        }
        catch (JsonException) { return new { ok = "invalid" }; }
    }
}
