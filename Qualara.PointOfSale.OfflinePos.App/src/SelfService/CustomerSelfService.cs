/*
 * Tracks whether a guest may identify themselves on the current sale, and which screen to show for
 * it. The sale screen reports sale and customer state through Update. Guest input arrives through
 * LookUp, SignUp, Skip and Back, and the UI reads View and listens for Changed. All mutable state
 * is guarded by _gate, and Changed and CustomerIdentified are raised only after the lock is
 * released. Mode and club group are read from the outbox settings on every use rather than cached.
 */
using System.Globalization;
using System.Linq;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using QRCoder;

namespace Qualara.PointOfSale.OfflinePos.App.SelfService;

/// <summary>
/// Lets guests identify themselves by their phone number, or sign up, while a sale
/// has no customer attached: either on the till's customer display
/// (<see cref="SelfServiceMode.Display"/>), or by scanning a QR code with their own
/// phone (<see cref="SelfServiceMode.Phone"/>), which opens a page on the server.
/// </summary>
public sealed partial class CustomerSelfService : IDisposable
{
    private const string ModeKey = "selfservice_mode";
    private const string ClubGroupKey = "selfservice_club_group";
    /// <summary>
    /// Per-sale cap on lookups, counting hits and misses alike; the counter resets only when the
    /// sale closes.
    /// </summary>
    private const int MaxLookups = 6;
    private const int NewCustomerType = 1;
    /// <summary>
    /// How long the found greeting stays on screen after a guest is identified.
    /// </summary>
    private static readonly TimeSpan GreetingTime = TimeSpan.FromSeconds(6);
    private readonly TimeProvider _time;
    private readonly Outbox _outbox;
    private readonly CustomerDirectory _customers;
    private readonly SnapshotCatalog _catalog;
    private readonly SelfServiceClient _client;
    private bool _saleOpen;
    private bool _hasCustomer;
    private bool _skipped;
    private int _lookups;
    private string? _phone;
    /// <summary>
    /// The guest's screen: ask, signup or found; it goes back to ask when the sale closes or on
    /// Back.
    /// </summary>
    private string _step = "ask";
    private string _storeName = "";
    private string? _firstName;
    private DateTimeOffset? _greetingUntil;
    private SelfServiceSession? _session;
    private string? _qrSvg;
    /// <summary>
    /// Update starts a phone session only while this is null, and EndSessionLocked clears it so a
    /// later Update can start another.
    /// </summary>
    private CancellationTokenSource? _sessionStop;
    /// <summary>
    /// Guards every field that changes after construction; no event is raised while it is held.
    /// </summary>
    private readonly object _gate = new();

    public CustomerSelfService(Outbox outbox, CustomerDirectory customers, SnapshotCatalog catalog, SelfServiceClient client, TimeProvider time)
    {
        _time = time;
        _outbox = outbox;
        _customers = customers;
        _catalog = catalog;
        _client = client;
    }

    public SelfServiceMode Mode => _outbox.GetSetting(ModeKey) switch
    {
        "display" => SelfServiceMode.Display,
        "phone" => SelfServiceMode.Phone,
        _ => SelfServiceMode.Off,
    };

    /// <summary>Fixed in settings or, when none is told, the store's first loyalty club group.</summary>
    public int? ClubGroupId
    {
        get
        {
            // A missing or unparsable setting falls back to the first group id of any loyalty
            // program, or null when there is none. A stored 0 parses, so it gives null instead:
            // after Configure(mode, null) writes "0", this stays null even if the catalog has
            // groups.
            if (!int.TryParse(_outbox.GetSetting(ClubGroupKey), out var chosen))
            {
                return _catalog.LoadLoyalty().Programs.SelectMany(it => it.GroupIds).Cast<int?>().FirstOrDefault();
            }
            return chosen > 0 ? chosen : null;
        }
    }

    public event Action<CustomerInfo>? CustomerIdentified;
    public event Action? Changed;

    public string? Error { get; private set; }

    /// <summary>What screen the self-service should show right now, if it is running at all.</summary>
    public SelfServiceView? View
    {
        get
        {
            lock (_gate)
            {
                return ViewLocked();
            }
        }
    }

    /// <summary>Stores the mode and club group, ends any running session and applies the new settings.</summary>
    public void Configure(SelfServiceMode mode, int? clubGroupId)
    {
        // Off is stored as null, which Mode reads back as Off, like any unknown value.
        _outbox.SetSetting(ModeKey, mode switch
        {
            SelfServiceMode.Display => "display",
            SelfServiceMode.Phone => "phone",
            _ => null,
        });
        _outbox.SetSetting(ClubGroupKey, (clubGroupId ?? 0).ToString(CultureInfo.InvariantCulture));
        lock (_gate)
        {
            EndSessionLocked();
        }
        // Re-runs Update with the last reported sale state, so a switch to Phone mode starts a
        // fresh session right away after the old one was ended.
        Update(_saleOpen, _hasCustomer, _storeName);
    }

    /// <summary>Told by the sale screen whenever a sale is opened, closed or attached to a customer.</summary>
    public void Update(bool saleOpen, bool hasCustomer, string storeName)
    {
        // The token is taken inside the lock, but the session task is started only after the lock
        // is released.
        CancellationToken? start = null;
        lock (_gate)
        {
            _storeName = storeName;
            // A closed sale clears every per-sale choice, including a skip and the lookup count,
            // so the next sale starts at the ask screen.
            if (!saleOpen)
            {
                _skipped = false;
                _lookups = 0;
                _step = "ask";
                _phone = null;
                _firstName = null;
                _greetingUntil = null;
                EndSessionLocked();
            }
            else if (hasCustomer && _step != "found")
            {
                // A customer attached from the till ends the session, except while the found
                // greeting is on; then the session is left running until something else ends it.
                EndSessionLocked();
            }
            _saleOpen = saleOpen;
            _hasCustomer = hasCustomer;
            // Starts a phone session only once: while _sessionStop is set, later Updates leave the
            // running one alone.
            if (IsActiveLocked() && Mode == SelfServiceMode.Phone && _sessionStop is null)
            {
                var cancellation = new CancellationTokenSource();
                _sessionStop = cancellation;
                start = cancellation.Token;
            }
        }
        if (start is { } stop)
        {
            _ = RunSessionAsync(stop);
        }
        Changed?.Invoke();
    }

    /// <summary>Looks up the guest's phone number, as typed on the till or on the guest's phone.</summary>
    public SelfServiceAnswer LookUp(string phone)
    {
        CustomerInfo? customer;
        lock (_gate)
        {
            // Example: the seventh lookup in one sale returns closed, even when an earlier miss
            // led to the signup step.
            if (!IsActiveLocked() || _lookups >= MaxLookups)
            {
                return new SelfServiceAnswer("closed", null);
            }
            _lookups++;
            customer = _customers.FindByPhone(phone);
            if (customer is null)
            {
                _step = "signup";
                // Kept trimmed so the signup view can show the number the guest typed.
                _phone = phone.Trim();
            }
            else
            {
                GreetLocked(customer);
            }
        }
        Changed?.Invoke();
        if (customer is null)
        {
            return new SelfServiceAnswer("notfound", null);
        }
        // Raised only for a hit, after Changed, and outside the lock.
        CustomerIdentified?.Invoke(customer);
        return new SelfServiceAnswer("found", FirstName(customer.Name));
    }

    /// <summary>Signs a guest up, joining the chosen club group if they opted in.</summary>
    public SelfServiceAnswer SignUp(SelfServiceSignUp signUp)
    {
        CustomerInfo customer;
        lock (_gate)
        {
            if (!IsActiveLocked())
            {
                return new SelfServiceAnswer("closed", null);
            }
            // Unlike LookUp, this is not limited by the lookup count; the phone needs at least 8
            // digits as returned by PhoneDigits.
            if (string.IsNullOrWhiteSpace(signUp.Name) || CustomerDirectory.PhoneDigits(signUp.Phone).Length < 8)
            {
                return new SelfServiceAnswer("invalid", null);
            }
            // If the number already belongs to a customer, that customer is reused and the rest of
            // the form is ignored, yet the answer is still created. The club group is passed only
            // on opt-in, and even then may be null.
            var existing = _customers.FindByPhone(signUp.Phone);
            customer = existing ?? _customers.Create(
                signUp.Name,
                NewCustomerType,
                signUp.Phone,
                signUp.Email,
                signUp.JoinsClub ? ClubGroupId : null,
                signUp.IsConsentReceived);
            GreetLocked(customer);
        }
        Changed?.Invoke();
        CustomerIdentified?.Invoke(customer);
        return new SelfServiceAnswer("created", FirstName(customer.Name));
    }

    public void Skip()
    {
        lock (_gate)
        {
            // Stays set until the sale closes, so the guest is not asked again on this sale.
            _skipped = true;
            EndSessionLocked();
        }
        Changed?.Invoke();
    }

    public void Back()
    {
        lock (_gate)
        {
            // Returns from signup to the phone prompt; the lookup count is kept.
            _step = "ask";
        }
        Changed?.Invoke();
    }

    public void Dispose()
    {
        lock (_gate)
        {
            EndSessionLocked();
        }
    }

    /// <summary>
    /// Example: "  Anna  Marie Jensen " gives "Anna"; a blank name gives "".
    /// </summary>
    private static string FirstName(string name) => name.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries).FirstOrDefault() ?? "";

    /// <summary>Only while a sale is open with no one attached and the guest hasn't skipped.</summary>
    private bool IsActiveLocked() => Mode != SelfServiceMode.Off && _saleOpen && !_hasCustomer && !_skipped;

    private void GreetLocked(CustomerInfo customer)
    {
        _step = "found";
        _firstName = FirstName(customer.Name);
        // Example: a guest identified at 12:00:00 local time is greeted until 12:00:06.
        _greetingUntil = _time.GetLocalNow() + GreetingTime;
        // Wakes the UI after the greeting time so View, which checks _greetingUntil, can drop the
        // greeting.
        _ = Task.Delay(GreetingTime).ContinueWith(_ => Changed?.Invoke(), TaskScheduler.Default);
    }

    private SelfServiceView? ViewLocked()
    {
        if (Mode == SelfServiceMode.Off || !_saleOpen)
        {
            return null;
        }
        if (_step == "found")
        {
            // Checked before IsActiveLocked, so the greeting still shows after a customer is
            // attached; a null or past _greetingUntil compares false and hides it.
            return _greetingUntil > _time.GetLocalNow() ? new SelfServiceView("found", _firstName) : null;
        }
        if (!IsActiveLocked())
        {
            return null;
        }
        if (Mode == SelfServiceMode.Phone)
        {
            // Phone mode shows nothing until a QR code has been rendered for the session.
            return _qrSvg is null ? null : new SelfServiceView("qr", null, null, ClubGroupId is not null, _qrSvg) { Url = _session?.Url };
        }
        // Display mode shows the ask or signup step, with the number from a missed lookup.
        return new SelfServiceView(_step, null, _phone, ClubGroupId is not null);
    }

    private void EndSessionLocked()
    {
        // Cancelled before disposal so the session task sees the stop; clearing the field lets the
        // next Update start a new one.
        _sessionStop?.Cancel();
        _sessionStop?.Dispose();
        _sessionStop = null;
        if (_session is { } session)
        {
            // Sent to the server without waiting, so the lock is held only briefly.
            _ = EndQuietlyAsync(session.Token);
        }
        _session = null;
        _qrSvg = null;
    }

    private async Task EndQuietlyAsync(string token)
    {
        try
        {
            // Only network and timeout failures are caught; any other exception stays in the
            // discarded task.
            await _client.EndAsync(token);
        }
        catch (Exception error) when (error is HttpRequestException or TaskCanceledException)
        {
            // It simply ends once it times out.
        }
    }

    /// <summary>Renders the session address as an inline SVG QR code.</summary>
    private static string Qr(string url)
    {
        // Error correction level M, 8 pixels per module, black on white with a quiet zone, sized
        // through the viewBox so the SVG scales to its container.
        using var generator = new QRCodeGenerator();
        using var data = generator.CreateQrCode(url, QRCodeGenerator.ECCLevel.M);
        using var code = new SvgQRCode(data);
        return code.GetGraphic(8, "#000000", "#FFFFFF", true, SvgQRCode.SizingMode.ViewBoxAttribute);
    }
}
