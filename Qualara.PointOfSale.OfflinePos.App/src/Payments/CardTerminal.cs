/*
 * Sets up and drives the till's card payments, either on the device itself through softPos or
 * against a networked terminal reached over HTTPS. Configuration is split between outbox settings
 * and device secrets, with the kind setting choosing the path; the configure methods write them
 * and RemoveAsync clears them. PayAsync and SettleAsync rebuild a connection from that
 * configuration, wrap it in a certificate-pinning handler and hand the work to a terminal client.
 * Network, timeout and parse failures come back as a NoAnswer result with a message. Static
 * discovery listens for UDP announcements while probing the device's private /24 subnets, then
 * merges both lists.
 */
using System.Globalization;
using System.Net.Http.Json;
using System.Net.Security;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using Qualara.ApplicationBuilder.Web.ServiceClients;
using Qualara.Core.Container;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.App;
using Qualara.Payments.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.Shared.Payments;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Qualara.PointOfSale.OfflinePos.App.Online;

namespace Qualara.PointOfSale.OfflinePos.App.Payments;

/// <summary>
/// The card terminal this device pays with. The common path: pick one of Sapera's integrations
/// — address and keys come ready-made, and the terminal's certificate is trusted on first use.
/// The manual path, for the occasional stand-alone terminal with self-made keys, still pins the
/// certificate it presents.
/// </summary>
public sealed class CardTerminal(Outbox outbox, IDeviceSecrets secrets,
    RegisterAccess access, TimeProvider time, ISoftPos softPos)
{
    /// <summary>
    /// Keys under which the outbox holds the terminal configuration; the names ending in Secret go
    /// to the device secret store instead, keeping the keys apart from plain settings.
    /// </summary>
    private const string AddressKey = "terminal_address";
    private const string IntegrationIdKey = "terminal_integration_id";
    private const string IntegrationNameKey = "terminal_integration_name";
    /// <summary>
    /// Stored as the text "true" or "false"; IsApiVersion2 matches only "true", so a missing value
    /// reads as the older API.
    /// </summary>
    private const string ApiVersion2Key = "terminal_api_v2";
    private const string IntegrationKeySecret = "worldline_integration_key";
    private const string SecretKeySecret = "worldline_secret_key";
    /// <summary>
    /// Holds the on-device kind value when paying on the device, and is cleared to null for a
    /// networked terminal, which is what IsSoftpay tests.
    /// </summary>
    private const string KindKey = "terminal_kind";
    /// <summary>
    /// Holds the hex SHA-256 of the terminal certificate produced by Pin, compared in Handler.
    /// </summary>
    private const string CertificateKey = "terminal_certificate";
    private const string SoftpayKind = "softpay";
    private const string SoftpayIdKey = "softpay_integrator_id";
    private const string SoftpayMerchantKey = "softpay_merchant";
    private const string SoftpaySandboxKey = "softpay_sandbox";
    private const string SoftpaySecret = "softpay_secret";
    /// <summary>
    /// Passed to both pay and settle calls as the receipt line width.
    /// </summary>
    private const int ReceiptWidth = 42;

    public string? Address => outbox.GetSetting(AddressKey);
    public string? IntegrationName => outbox.GetSetting(IntegrationNameKey);
    public bool IsApiVersion2 => outbox.GetSetting(ApiVersion2Key) == "true";

    /// <summary>
    /// Null when the setting is missing or not a number; manual setup stores "0", so 0 marks a
    /// terminal with no server integration.
    /// </summary>
    public int? IntegrationId
        => int.TryParse(outbox.GetSetting(IntegrationIdKey), out int id) ? id : null;

    /// <summary>
    /// Only the address and integration id are checked here, not the keys; a missing integration
    /// key still makes ConnectionAsync return null and PayAsync throw.
    /// </summary>
    public bool IsConfigured
        => IsSoftpay || (Address is not null && outbox.GetSetting(IntegrationIdKey) is not null);

    /// Softpay pays on the device itself — no terminal, no address, no wire.
    public bool IsSoftpay => outbox.GetSetting(KindKey) == SoftpayKind;
    public bool IsSoftpaySandbox => outbox.GetSetting(SoftpaySandboxKey) == "true";

    /// Offered under ⚙ only where the device supports paying on the device itself.
    public bool SoftpaySupported => softPos.IsSupported;

    public string Description => IsSoftpay
        ? (IsSoftpaySandbox ? Texts.L("Softpay på enheden · sandbox")
                            : Texts.L("Softpay på enheden"))
        : IntegrationName + " · " + Address;

    /// Sapera's integrations for the picker, ordered by name.
    public async Task<IReadOnlyList<TerminalIntegration>> IntegrationsAsync()
        => (await access.Session.CallAsync(async (IAppContainer clients)
            => (await clients.Resolve<IWorldlineIntegrationApiServiceAsyncClient>()
                .GetWorldlineIntegrationsAsync(new GetWorldlineIntegrationsRequest())).UnwrapValue(),
            "IntegrationsAsync"))
        .Entities
        .Select(it => new TerminalIntegration(it.Id, it.DisplayName))
        .OrderBy(it => it.Name)
        .ToList();

    /// Save a new integration (for another payment solution or merchant); returns it, chosen.
    public async Task<TerminalIntegration> CreateIntegrationAsync(
        string name, string integrationKey, string? secretKey)
    {
        // Name and keys are trimmed before sending, and a blank or whitespace-only secret key is
        // sent as null; nothing is stored locally until ConfigureAsync is called with the result.
        int id = await access.Session.CallAsync(async (IAppContainer clients)
            => (await clients.Resolve<IWorldlineIntegrationApiServiceAsyncClient>()
                .CreateWorldlineIntegrationAsync(new CreateWorldlineIntegrationCommand
                {
                    DisplayName = name.Trim(), IntegrationKey = integrationKey.Trim(),
                    SecretKey = string.IsNullOrWhiteSpace(secretKey)
                        ? null : secretKey.Trim().ToOptional(),
                })).UnwrapValue().Id,
            "CreateIntegrationAsync");
        return new(id, name.Trim());
    }

    /// <summary>
    /// Fetches the chosen integration's keys from the server, so they are never typed on the till;
    /// a failing session call throws before any local setting changes.
    /// </summary>
    public async Task ConfigureAsync(
        string address, TerminalIntegration integration, bool apiVersion2)
    {
        var keys = await access.Session.CallAsync(async (IAppContainer clients)
            => (await clients.Resolve<IWorldlineIntegrationApiServiceAsyncClient>()
                .GetWorldlineIntegrationSecretsAsync(new GetWorldlineIntegrationSecretsRequest
                { IntegrationId = integration.Id })).UnwrapValue().UnwrapValue(),
            "ConfigureAsync");
        await secrets.SetAsync(IntegrationKeySecret, keys.IntegrationKey);
        // The secret key is optional; when absent, null is written and ConnectionAsync later
        // passes it back as the connection's secret.
        await secrets.SetAsync(SecretKeySecret, keys.SecretKey?.Value);
        // The address is trimmed both here and for pinning, so the pinned terminal is the one
        // stored.
        outbox.SetSetting(AddressKey, address.Trim());
        outbox.SetSetting(IntegrationIdKey, integration.Id.ToString(CultureInfo.InvariantCulture));
        outbox.SetSetting(IntegrationNameKey, integration.Name);
        outbox.SetSetting(ApiVersion2Key, apiVersion2 ? "true" : "false");
        // Clearing the kind moves the device off the on-device path; the on-device settings and
        // secret are left as they were.
        outbox.SetSetting(KindKey, null);
        // Runs last, after the address is stored, and drops any pin left by the previous terminal.
        await PinCertificateAsync(address.Trim(), apiVersion2);
    }

    /// Manual setup, still used for stand-alone terminals with keys made on the terminal.
    public async Task ConfigureForTestAsync(
        string address, string integrationKey, string? secretKey, bool apiVersion2)
    {
        // Manual values are stored exactly as typed, without the trimming ConfigureAsync applies.
        await secrets.SetAsync(IntegrationKeySecret, integrationKey);
        await secrets.SetAsync(SecretKeySecret, secretKey);
        outbox.SetSetting(AddressKey, address);
        // The id "0" makes IsConfigured true although no server integration exists.
        outbox.SetSetting(IntegrationIdKey, "0");
        outbox.SetSetting(IntegrationNameKey, "Testterminal");
        outbox.SetSetting(ApiVersion2Key, apiVersion2 ? "true" : "false");
        outbox.SetSetting(KindKey, null);
        await PinCertificateAsync(address, apiVersion2);
    }

    /// Softpay needs nothing the shop did not already configure — integrator, merchant and
    /// secret are Sapera settings of the shop, so they are read from there rather than typed
    /// again on every till.
    public async Task ConfigureSoftpayAsync()
    {
        // Reads four shop settings in one call at this register's organisational-unit level, then
        // keys them by system name for Read.
        var settings = (await access.Session.CallAsync(async (IAppContainer clients)
            => (await clients.Resolve<ISettingsApiServiceAsyncClient>().GetSettingValuesOnlyAsync(
                new GetSettingValuesOnlyRequest
                {
                    CategorySystemName = "SoftpayPayments",
                    SettingSystemNames = ["IntegratorId", "IntegratorMerchant",
                        "IntegratorSecret", "IsSandboxEnabled"],
                    LevelId = new LevelId
                    {
                        Id = access.OrganizationalUnitId, TypeSystemName = "OrganizationalUnit",
                    },
                })).UnwrapValue(),
            "ConfigureSoftpayAsync"))
            .ToDictionary(it => it.SystemName);
        // A missing setting or an empty string gives null; any other value comes back trimmed.
        string? Read(string name) => settings.GetValueOrDefault(name)?.StringValue is { Length: > 0 } value
            ? value.Trim() : null;
        // All three values are required; if one is missing this throws before anything local is
        // touched, so the current terminal setup survives.
        if (Read("IntegratorId") is not { } integrator
            || Read("IntegratorMerchant") is not { } merchant
            || Read("IntegratorSecret") is not { } secret)
            throw new InvalidOperationException(Texts.L(
                "Sapera har ingen Softpay-integration for butikken. Udfyld Softpay under butikkens indstillinger i Sapera først."));
        // The sandbox flag falls back to false when that setting is absent or has no boolean
        // value.
        await ConfigureSoftpayAsync(new(
            integrator, merchant, secret,
            settings.GetValueOrDefault("IsSandboxEnabled")?.BoolValue ?? false));
    }

    public async Task ConfigureSoftpayAsync(SoftpaySettings settings)
    {
        // RemoveAsync wipes the networked setup, its pin and any earlier on-device values first,
        // so no keys from a previous configuration remain.
        await RemoveAsync();
        await secrets.SetAsync(SoftpaySecret, settings.Secret);
        outbox.SetSetting(SoftpayIdKey, settings.IntegratorId);
        outbox.SetSetting(SoftpayMerchantKey, settings.Merchant);
        outbox.SetSetting(SoftpaySandboxKey, settings.IsSandbox ? "true" : "false");
        // The kind is written last, so IsSoftpay turns true only after the settings and secret are
        // in place.
        outbox.SetSetting(KindKey, SoftpayKind);
    }

    /// <summary>
    /// Clears every configuration key and all three secrets; afterwards IsConfigured is false
    /// because both the kind and the address are null.
    /// </summary>
    public async Task RemoveAsync()
    {
        foreach (string key in new[] { AddressKey, IntegrationIdKey, IntegrationNameKey,
            ApiVersion2Key, CertificateKey, KindKey, SoftpayIdKey, SoftpayMerchantKey,
            SoftpaySandboxKey })
            outbox.SetSetting(key, null);
        await secrets.SetAsync(IntegrationKeySecret, null);
        await secrets.SetAsync(SecretKeySecret, null);
        await secrets.SetAsync(SoftpaySecret, null);
    }

    /// Whether an interrupted payment can be resumed; softpay reports each one itself.
    public bool CanResume => !IsSoftpay;

    /// <paramref name="resume"/> re-reads the result of an operation a crashed cashier
    /// abandoned mid-payment, instead of charging the card a second time.
    public async Task<TerminalResult> PayAsync(decimal amount, string operationId,
        bool resume, Action<string> onText, CancellationToken cancellation)
    {
        // The on-device path ignores operationId; softPos reports each payment itself.
        if (IsSoftpay)
        {
            if (resume)
                // Don't guess an outcome nobody read — send the cashier to the terminal that
                // still has it.
                return new(TerminalOutcome.NoAnswer, Message: Texts.L(
                    "Kassen bruger nu Softpay. Se på den tidligere terminal, om betalingen gik igennem."));
            // Null when the integrator id, the merchant or the secret is missing.
            SoftpaySettings? settings = await SoftpaySettingsAsync();
            if (settings is null)
                return new(TerminalOutcome.NoAnswer,
                    Message: Texts.L("Softpay er ikke sat op (⚙ Indstillinger)"));
            onText(Texts.L("Softpay åbner – kunden lægger kortet på enheden"));
            // The softPos result is returned as is; its message is not passed through Texts.L,
            // unlike on the terminal path.
            return await softPos.PayAsync(settings, amount, cancellation);
        }
        // A missing address or integration key throws instead of returning NoAnswer, and it is
        // thrown before the try, so the InvalidOperationException catch below never sees it.
        WorldlineConnection connection = await ConnectionAsync()
            ?? throw new InvalidOperationException(Texts.L(
                "Kortterminalen er ikke sat op (⚙ Indstillinger)"));
        using HttpClientHandler handler = Handler();
        try
        {
            // A fresh client is built per payment over the pinning handler; passing resume with
            // the same operationId reads back the earlier outcome instead of starting a new
            // charge.
            TerminalResult result = await new WorldlineTerminal(handler, time)
                .PayAsync(connection, operationId, amount, ReceiptWidth, onText,
                    cancellation, resume: resume);
            // Terminal messages are localized on the way out; a null message stays null.
            return result with
            {
                Message = result.Message is null ? null : Texts.L(result.Message),
            };
        }
        catch (HttpRequestException faultError)
            when (faultError.HttpRequestError == HttpRequestError.SecureConnectionError)
        {
            // A certificate rejected by the pinning callback surfaces as SecureConnectionError;
            // this filter is checked first, so the mismatch is not reported as merely unreachable
            // by the broader catch below.
            return new(TerminalOutcome.NoAnswer, Message: Texts.LF(
                "Terminalen på {0} er ikke den, kassen blev sat op med (dens certifikat er et andet). Er terminalen skiftet, så sæt den op igen under ⚙ Indstillinger.",
                connection.Address));
        }
        // Answering that the terminal did not and does not know the outcome — the terminal
        // still has the payment open, so next time the cashier picks up where this left off.
        catch (Exception exception)
            when (exception is HttpRequestException or OperationCanceledException)
        {
            // Also covers cancellation through the caller's token, which is likewise reported as
            // no answer.
            return new(TerminalOutcome.NoAnswer, Message: Texts.LF(
                "Kassen kan ikke nå terminalen på {0}: {1}", connection.Address, exception.Message));
        }
        catch (Exception exception) when (exception is System.Text.Json.JsonException
            or InvalidOperationException)
        {
            // Covers malformed JSON and InvalidOperationException from the terminal client, both
            // read as an unexpected answer.
            return new(TerminalOutcome.NoAnswer, Message: Texts.LF(
                "Terminalen svarede uventet: {0}", exception.Message));
        }
    }

    /// <summary>
    /// Settlement takes no operation id and cannot resume, and its result messages are returned
    /// without Texts.L.
    /// </summary>
    public async Task<TerminalResult> SettleAsync()
    {
        if (IsSoftpay)
            return new(TerminalOutcome.NoAnswer, Message: Texts.L(
                "Softpay afstemmer selv; der er ingen terminalafstemning på enheden"));
        WorldlineConnection connection = await ConnectionAsync()
            ?? throw new InvalidOperationException(Texts.L(
                "Kortterminalen er ikke sat op (⚙ Indstillinger)"));
        using HttpClientHandler handler = Handler();
        try
        {
            return await new WorldlineTerminal(handler, time).SettleAsync(connection, ReceiptWidth);
        }
        catch (Exception exception)
            when (exception is HttpRequestException or OperationCanceledException)
        {
            return new(TerminalOutcome.NoAnswer, Message: Texts.LF(
                "Kassen kan ikke nå terminalen på {0}: {1}", connection.Address, exception.Message));
        }
        catch (Exception exception) when (exception is System.Text.Json.JsonException
            or InvalidOperationException)
        {
            return new(TerminalOutcome.NoAnswer, Message: Texts.LF(
                "Terminalen svarede uventet: {0}", exception.Message));
        }
    }

    /// Find terminals on the shop's network two ways at once. Listening alone sees the
    /// terminals that announce themselves but never an API terminal, which only speaks when
    /// asked. So it is also probed directly: an address on a shop subnet the shop's own
    /// devices answer on, reported with its terminal id when it announces itself and without
    /// one when it does not.
    public static async Task<IReadOnlyList<FoundTerminal>> DiscoverAsync(TimeSpan duration)
    {
        // Both tasks start before either is awaited, so they run together: listening for the given
        // duration while probing runs with a 500 ms limit per connect.
        var listened = ListenAsync(duration);
        var probed = ProbeAsync(TimeSpan.FromMilliseconds(500));
        IReadOnlyList<FoundTerminal> found = await listened;
        // Announced entries win: a probed address already heard keeps the announced entry with its
        // terminal id.
        var known = found.Select(it => it.Address).ToHashSet();
        return found.Concat((await probed).Where(it => !known.Contains(it.Address))).ToList();
    }

    private static async Task<IReadOnlyList<FoundTerminal>> ListenAsync(TimeSpan duration)
    {
        Dictionary<string, FoundTerminal> found = [];
        using var udp = new System.Net.Sockets.UdpClient();
        // Set before Bind, because the option only affects the bind that follows it.
        udp.Client.SetSocketOption(System.Net.Sockets.SocketOptionLevel.Socket,
            System.Net.Sockets.SocketOptionName.ReuseAddress, true);
        // Listens on every interface on UDP port 8000 for announcements.
        udp.Client.Bind(new System.Net.IPEndPoint(System.Net.IPAddress.Any, 8000));
        // When the duration runs out the token cancels ReceiveAsync, which throws
        // OperationCanceledException and ends the loop through the empty catch.
        using var stop = new CancellationTokenSource(duration);
        try
        {
            while (!stop.IsCancellationRequested)
            {
                var received = await udp.ReceiveAsync(stop.Token);
                var heard = Parse(System.Text.Encoding.UTF8.GetString(received.Buffer));
                // Keyed by address, so repeated announcements from one terminal replace each other
                // and each address appears once, with its latest data.
                if (heard is not null) found[heard.Address] = heard;
            }
        }
        catch (OperationCanceledException) { }
        return [.. found.Values];
    }

    private static async Task<IReadOnlyList<FoundTerminal>> ProbeAsync(TimeSpan timeout)
    {
        // Only this device's running, non-loopback private IPv4 addresses; an empty list makes the
        // probe find nothing.
        List<System.Net.IPAddress> own = OwnAddresses();
        List<System.Net.IPAddress> subnets = [.. own.SelectMany(it
            => Enumerable.Range(1, 254).Select(host =>
                new System.Net.IPAddress(
                    [it.GetAddressBytes()[0], it.GetAddressBytes()[1],
                     it.GetAddressBytes()[2], (byte)host]))).Distinct().Where(it => !own.Contains(it))];
        // At most 64 connects are in flight; one subnet gives 254 hosts times 2 ports, 508 probes,
        // so about 8 waves of up to 500 ms each, roughly 4 s at worst.
        using var gate = new SemaphoreSlim(64);
        // Port 8080 marks an API v2 terminal and 443 an older one, which is how a probe result
        // gets its IsApiVersion2 value.
        var probes = subnets.SelectMany(address => new[] { 8080, 443 }.Select(async port =>
        {
            // The wait sits inside each task, so every task is created at once but only 64 get
            // past the gate together.
            await gate.WaitAsync();
            try
            {
                // Probed results carry a null terminal id, as a probe reads nothing from the
                // terminal.
                return await IsOpenAsync(address, port, timeout)
                    ? new FoundTerminal(null, address.ToString(), IsApiVersion2: port == 8080)
                    : null;
            }
            finally { gate.Release(); }
        }));
        // OfType drops the null entries left by closed ports.
        var open = (await Task.WhenAll(probes)).OfType<FoundTerminal>().ToList();
        // One address rarely serves both ports; when it does, the API v2 reading is kept.
        return [.. open.GroupBy(it => it.Address)
            .Select(it => it.OrderByDescending(found => found.IsApiVersion2).First())];
    }

    /// <summary>
    /// Interface enumeration errors give an empty list, leaving discovery to rely on listening
    /// alone.
    /// </summary>
    private static List<System.Net.IPAddress> OwnAddresses()
    {
        try
        {
            return [.. System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces()
                .Where(it => it.OperationalStatus == System.Net.NetworkInformation.OperationalStatus.Up
                         && it.NetworkInterfaceType
                            != System.Net.NetworkInformation.NetworkInterfaceType.Loopback)
                .SelectMany(it => it.GetIPProperties().UnicastAddresses)
                .Select(it => it.Address)
                .Where(it => it.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork
                          && IsPrivate(it))];
        }
        catch (System.Net.NetworkInformation.NetworkInformationException)
        {
            return [];
        }
    }

    /// IANA private ranges — the only places a payment terminal can be on one shop's network.
    private static bool IsPrivate(System.Net.IPAddress address) => address.GetAddressBytes() switch
    {
        [10, ..] => true,
        [172, >= 16 and <= 31, ..] => true,
        [192, 168, ..] => true,
        _ => false,
    };

    /// <summary>
    /// An open port means only that a TCP connect completed; nothing is sent. A refused connection
    /// or a timeout reads as closed.
    /// </summary>
    private static async Task<bool> IsOpenAsync(
        System.Net.IPAddress address, int port, TimeSpan timeout)
    {
        using var client = new System.Net.Sockets.TcpClient();
        // The timeout bounds this single connect attempt.
        using var stop = new CancellationTokenSource(timeout);
        try
        {
            await client.ConnectAsync(address, port, stop.Token);
            return true;
        }
        catch (Exception exception) when (exception is System.Net.Sockets.SocketException
            or OperationCanceledException)
        {
            return false;
        }
    }

    /// <summary>
    /// Expects an object at WORLDLINE_TERMINAL.V0 with an IpAddress; an entry without one is
    /// dropped, and malformed JSON yields null, so one bad packet does not end listening.
    /// </summary>
    private static FoundTerminal? Parse(string json)
    {
        try
        {
            using var document = System.Text.Json.JsonDocument.Parse(json);
            if (!document.RootElement.TryGetProperty("WORLDLINE_TERMINAL", out var terminal)
                || !terminal.TryGetProperty("V0", out var fields)) return null;
            // TerminalId is read with ToString, so a number or a string both work; when absent,
            // the id is an empty string.
            string id = fields.TryGetProperty("TerminalId", out var identifier)
                ? identifier.ToString() : "";
            var address = fields.TryGetProperty("IpAddress", out var ip) ? ip.GetString() : null;
            return address is null ? null : new FoundTerminal(id, address, IsApiVersion2: false);
        }
        catch (System.Text.Json.JsonException) { return null; }
    }

    /// <summary>
    /// Returns settings only when the integrator id, the merchant and the secret are all present;
    /// the sandbox flag comes from its own setting.
    /// </summary>
    private async Task<SoftpaySettings?> SoftpaySettingsAsync()
        => outbox.GetSetting(SoftpayIdKey) is { } id
            && outbox.GetSetting(SoftpayMerchantKey) is { } merchant
            && await secrets.GetAsync(SoftpaySecret) is { } secret
            ? new SoftpaySettings(id, merchant, secret, IsSoftpaySandbox) : null;

    /// <summary>
    /// The address and integration key are required; the secret key is optional and may be null.
    /// </summary>
    private async Task<WorldlineConnection?> ConnectionAsync()
        => Address is { } address
            && await secrets.GetAsync(IntegrationKeySecret) is { } integrationKey
            ? new WorldlineConnection(address, integrationKey,
                await secrets.GetAsync(SecretKeySecret), IsApiVersion2) : null;

    /// The terminal's certificate is checked against the stored pin instead of the public
    /// root store; with no pin stored yet, the first certificate seen becomes the pin.
    private HttpClientHandler Handler() => new()
    {
        ServerCertificateCustomValidationCallback = (_, certificate, _, _) =>
        {
            // With no certificate presented, the connection is refused.
            if (certificate is null) return false;
            string pin = Pin(certificate);
            string? stored = outbox.GetSetting(CertificateKey);
            // Both sides come from Pin as upper-case hex, so an ordinal comparison is exact.
            if (stored is not null) return string.Equals(stored, pin, StringComparison.Ordinal);
            // First contact — remember it, as ssh does.
            outbox.SetSetting(CertificateKey, pin);
            // Stored pins are checked first; only with no pin stored does the first certificate
            // become the pin, and every later connection must match it.
            return true;
        },
    };

    /// <summary>
    /// The pin is cleared every time; for API v2 terminals none is read here, so the first payment
    /// fills it in through Handler.
    /// </summary>
    private async Task PinCertificateAsync(string address, bool apiVersion2)
    {
        // The stored pin from the previous terminal must not survive the move to a new one.
        outbox.SetSetting(CertificateKey, null);
        // Only older-API terminals are read now; when the read fails, the pin stays empty until
        // the first payment.
        if (!apiVersion2 && await CertificateAsync(address) is { } certificate)
            outbox.SetSetting(CertificateKey, certificate);
    }

    /// Reads the pin of the certificate the terminal presents; when the terminal cannot be
    /// reached, the first payment fills the pin in through <see cref="Handler"/> instead.
    private static async Task<string?> CertificateAsync(string address)
    {
        // Only host and port of the base address are used, so the keys are left empty; the
        // older-API flag matches the only case that calls this.
        var uri = new Uri(WorldlineTerminal.BaseAddress(new(address, "", null, false)));
        try
        {
            // The 5-second limit covers both the connect and the TLS handshake.
            using var stop = new CancellationTokenSource(TimeSpan.FromSeconds(5));
            using var tcp = new System.Net.Sockets.TcpClient();
            await tcp.ConnectAsync(uri.Host, uri.Port, stop.Token);
            await using System.Net.Sockets.NetworkStream network = tcp.GetStream();
            // The inner stream is left open here because its own using disposes it.
            await using var tls = new SslStream(network, true);
            // Any certificate is accepted in this handshake, including a self-signed one, so it
            // can be read; trust comes from storing its hash.
            await tls.AuthenticateAsClientAsync(new SslClientAuthenticationOptions
            {
                TargetHost = uri.Host,
                RemoteCertificateValidationCallback = (_, _, _, _) => true,
            }, stop.Token);
            return tls.RemoteCertificate is { } peer ? Pin(peer) : null;
        }
        catch (Exception exception) when (exception is System.Net.Sockets.SocketException
            or IOException or AuthenticationException or OperationCanceledException)
        {
            // An unreachable or failing terminal gives null, which leaves the pin unset.
            return null;
        }
    }

    /// <summary>
    /// Hashes the certificate's raw bytes with SHA-256 and writes them as upper-case hex: 32 bytes
    /// become 64 characters.
    /// </summary>
    private static string Pin(X509Certificate certificate)
        => Convert.ToHexString(System.Security.Cryptography.SHA256.HashData(
            certificate.GetRawCertData()));
}
