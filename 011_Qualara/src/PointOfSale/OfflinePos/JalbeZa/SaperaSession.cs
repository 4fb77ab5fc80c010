/*
 * Keeps the till's Sapera login and online state, and routes Sapera calls through one path. The
 * login is stored as JSON under one storage key and reloaded in the constructor. CallAsync checks
 * for a login, gets a client container for the login's gateway, refreshes the token when it is
 * close to expiry, scopes the token around the call, and turns failures into OfflineException or
 * MisaviaRefusedException. Those outcomes feed IsOnline, LastError and the Changed event.
 * SellableStores takes a client container, lists the organizational units the user may access, and
 * keeps those the user may sell on, using one batched permission request.
 */
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text.Json;
using Qualara.Core.Container;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Tokens;
using Qualara.Core.Contract.WebClient;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.Security.Web.ServiceClients;
using Localization = Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.JalbeZa;

/// <summary>Hvordan kassen ser ud for Sapera lige nu.</summary>
public sealed class SaperaSession : IDisposable
{
    /// <summary>
    /// The single storage entry that Save, Load and CopyLoginTo all read or write, so the
    /// background engine's copy has the same shape as the till's own.
    /// </summary>
    public const string LoginKey = "login";

    private readonly ISessionStorage _storage;
    private readonly TimeProvider _time;
    private readonly UiStall _stall;
    /// <summary>
    /// _clients and _clientsGateway belong together: the container is reused only while the gateway
    /// string matches exactly, and ClientsAsync replaces both inside _clientsGate.
    /// </summary>
    private IAppContainer? _clients;
    private string? _clientsGateway;
    /// <summary>
    /// Null means logged out; it is only ever replaced by a whole new record (constructor or
    /// with-expression), never changed in place.
    /// </summary>
    private SaperaLogin? _login;

    /// <summary>Holdt kort løbende, så vi ikke danner dem to gange samtidig.</summary>
    private readonly SemaphoreSlim _clientsGate = new(1, 1);

    public SaperaSession(ISessionStorage storage, TimeProvider time, UiStall stall)
    {
        _storage = storage;
        _time = time;
        _stall = stall;
        // A login saved earlier is restored, but IsOnline stays false until the first successful
        // call or MarkOnline.
        _login = Load(storage);
    }

    /// <summary>Melder om login/offline ændres.</summary>
    public event Action? Changed;

    public SaperaLogin? Login => _login;

    public bool IsLoggedIn => _login is not null;

    /// <summary>Svarer Sapera lige nu?</summary>
    public bool IsOnline { get; private set; }

    /// <summary>Som om der ingen forbindelse er. Til udvikling.</summary>
    public bool SimulateOffline { get; private set; }

    /// <summary>Sidste login bad om engangskode. Godkendelsesappens sekunder må ikke forsvinde.</summary>
    public bool AsksForOneTimePassword { get; private set; }

    public DateTimeOffset? LastContact { get; private set; }

    public string? LastError { get; private set; }

    /// <summary>Må kassen logge på dette firma på denne platform?</summary>
    public static bool IsAllowedPlatform(string gatewayUrl, string tenant) =>
        ShadowGuard.IsAllowed(gatewayUrl, tenant);

    /// <summary>Er SMS blokeret for den platform kassen er logget på?</summary>
    public bool IsSmsBlocked
    {
        get
        {
            // Read once into a local so the null check and both property reads use the same login,
            // even if _login is replaced meanwhile.
            var login = _login;
            return login is not null && ShadowGuard.IsSmsBlocked(login.GatewayUrl, login.Tenant);
        }
    }

    /// <summary>Logger kassen på Sapera. Null, eller hvad Sapera siger.</summary>
    public async Task<string?> LogInAsync(string gatewayUrl, string tenant, string user, string password,
        string? forwardedFor = null, string? oneTimePassword = null)
    {
        // Cleared on every attempt, so the prompt only stays up when this attempt's answer asks
        // for a code again.
        AsksForOneTimePassword = false;
        // Surrounding spaces and trailing slashes are removed so the same gateway compares equal
        // in ClientsAsync and in the stored login.
        gatewayUrl = gatewayUrl.Trim().TrimEnd('/');
        if (!IsAllowedPlatform(gatewayUrl, tenant))
            return Localization.Texts.L("Sapera Go må ikke logge på dette firma her.");

        // Built outside the try, so a failure while building clients is not turned into a message
        // here.
        var clients = await ClientsAsync(gatewayUrl);
        // A blank or missing value leaves any header already in the configuration untouched.
        if (!string.IsNullOrWhiteSpace(forwardedFor))
            clients.Resolve<WebClientConfiguration>().Headers["X-Forwarded-For"] = forwardedFor;
        LoginResult result;
        try
        {
            // Runs on the thread pool, away from the caller's thread; UnwrapValue runs there too,
            // so its exceptions reach the catch clauses below.
            result = await Task.Run(async () => (await clients.Resolve<IAuthenticationApiServiceAsyncClient>().LoginAsync(new LoginCommand
            {
                TenantDomainName = tenant.Trim(),
                UserNameOrEMail = user.Trim(),
                Password = password,
                OneTimePassword = string.IsNullOrWhiteSpace(oneTimePassword) ? null : oneTimePassword.Trim().ToOptional(),
            })).UnwrapValue());
        }
        catch (Exception e) when (IsUnreachable(e))
        {
            MarkOffline(e);
            return Localization.Texts.L("Sapera kan ikke nås lige nu. Log på når der er forbindelse.");
        }
        catch (Exception e) when (MisaviaRefusedException.IsMisaviaError(e))
        {
            return Localization.Texts.LF("Sapera afviste login: {0}", e.Message);
        }
        // The wording depends on what was sent. If Sapera says InvalidOneTimePassword, or says
        // OneTimePasswordRequired although a code was given, the code is reported as wrong. With
        // no code given, the user is only asked for one.
        if (result.ResultCode is LoginResultCode.OneTimePasswordRequired or LoginResultCode.InvalidOneTimePassword)
        {
            AsksForOneTimePassword = true;
            return result.ResultCode == LoginResultCode.InvalidOneTimePassword ||
                   !string.IsNullOrWhiteSpace(oneTimePassword)
                ? Localization.Texts.L("Engangskoden passer ikke. Skriv den kode, din godkendelsesapp viser nu.")
                : Localization.Texts.L("Skriv engangskoden fra din godkendelsesapp.");
        }
        // WaitBeforeNextAttempt turns Sapera's seconds into text with Delay: 125 gives "2 minutter
        // 5 sekunder".
        if (result.ResultCode != LoginResultCode.Success)
            return result.ResultCode switch
            {
                LoginResultCode.InvalidCredentials => Localization.Texts.L("Forkert firma, bruger eller adgangskode."),
                LoginResultCode.UserDisabled => Localization.Texts.L("Brugeren er deaktiveret."),
                LoginResultCode.IpBlocked => Localization.Texts.L("Adgang nægtet. Kontakt din administrator."),
                LoginResultCode.WaitBeforeNextAttempt => Localization.Texts.LF(
                    "For mange forsøg. Vent venligst {0} før næste forsøg.", Delay(result.LoginAttemptDelayInSeconds)),
                LoginResultCode.OneTimePasswordDisabled => Localization.Texts.L("Sapera kræver engangskode af brugeren, men den er ikke sat op. Sæt den op i Sapera først."),
                _ => Localization.Texts.LF("Login lykkedes ikke ({0}).", result.ResultCode),
            };

        // The new login is taken into use only after the user lookup. If GetCurrentUserAsync
        // throws, the previous login stays both in memory and in storage.
        var login = new SaperaLogin(
            gatewayUrl,
            tenant.Trim(),
            result.UserInfo?.Id ?? 0,
            result.UserInfo?.DisplayName ?? user.Trim(),
            result.Token!,
            result.ExpiresIn,
            result.RefreshTokenInfo?.Token,
            result.RefreshTokenInfo?.ExpiresIn,
            OrganizationalUnitId: 0);

        // Forretningen kommer fra den person der logger på.
        try
        {
            // The scope is opened with the new token by hand, because _login still holds the
            // previous login and CallAsync would send its token.
            using (TokenContext.BeginScope(result.Token!))
            {
                var me = (await clients.Resolve<IUserApiServiceAsyncClient>()
                    .GetCurrentUserAsync(new GetCurrentUserRequest())).UnwrapValue();
                // Replaces the zero given at construction with the unit GetCurrentUserAsync
                // reports for the user.
                login = login with { OrganizationalUnitId = me.OrganizationalUnitId };
            }
        }
        catch (Exception e) when (IsUnreachable(e))
        {
            MarkOffline(e);
            return Localization.Texts.L("Sapera kan ikke nås lige nu. Log på når der er forbindelse.");
        }
        catch (Exception e) when (MisaviaRefusedException.IsMisaviaError(e))
        {
            return Localization.Texts.LF("Sapera afviste login: {0}", e.Message);
        }
        // Reached only after both the login and the user lookup succeeded.
        _login = login;

        Save();
        // MarkOnline raises Changed only when coming online; logging in again while online is a change as well.
        if (IsOnline) Changed?.Invoke();
        // Exactly one Changed fires either way: the line above fires it when already online, and
        // MarkOnline fires it when coming online.
        MarkOnline();
        // Null means success; every failure path returns a localized message instead.
        return null;
    }

    /// <summary>Slår forbindelsen fra eller til. Til udvikling.</summary>
    public async Task SetSimulateOfflineAsync(bool value)
    {
        // Set first. Turning it off must clear the flag before CheckAsync, because CallAsync
        // throws at once while it is true.
        SimulateOffline = value;
        if (value) MarkOffline(new HttpRequestException("Offline (simuleret)"));
        else       await CheckAsync();
        // Fires even if MarkOffline, or MarkOnline inside CheckAsync, has already raised Changed,
        // so listeners may see it twice.
        Changed?.Invoke();
    }

    /// <summary>
    /// Clears the login in memory and passes null to storage; the client container is kept for a
    /// later login on the same gateway.
    /// </summary>
    public void LogOut()
    {
        _login = null;
        Save();
        Changed?.Invoke();
    }

    /// <summary>Kalder Sapera med kassens login.</summary>
    public Task<T> CallAsync<T>(Func<IAppContainer, Task<T>> call, [CallerMemberName] string caller = "") => CallAsync(call, false, caller);

    /// <summary>
    /// timeoutIsOffline decides whether a pure timeout counts as offline; only CheckAsync passes
    /// true.
    /// </summary>
    private async Task<T> CallAsync<T>(Func<IAppContainer, Task<T>> call, bool timeoutIsOffline, string caller)
    {
        // Marked before any check, so calls that fail at once are recorded too, under the name
        // taken from CallerMemberName.
        _stall.Mark($"Sapera call from {caller}");
        // Having no login is a refusal, not an outage, so callers can tell it apart from
        // OfflineException.
        if (_login is not { } login)
            throw new MisaviaRefusedException(Localization.Texts.L("Kassen er ikke logget på Sapera."));

        // Simulated offline fails before any network use and updates the online state as a real
        // outage would.
        if (SimulateOffline)
        {
            var offline = new HttpRequestException("Offline (simuleret)");
            MarkOffline(offline);
            throw new OfflineException(offline);
        }

        // Tolkes på arbejderen, væk fra UI-tråden
        var clients = await ClientsAsync(login.GatewayUrl);
        try
        {
            // RefreshIfNeededAsync may replace _login, so the token is read from _login
            // afterwards, not from the local login taken earlier.
            return await Task.Run(async () =>
            {
                await RefreshIfNeededAsync(clients);
                using var scope = TokenContext.BeginScope(_login!.Token);
                var result = await call(clients);
                // Any successful call marks the session online, whatever it was.
                MarkOnline();
                return result;
            });
        }
        catch (Exception e) when (IsUnreachable(e))
        {
            // An HttpRequestException anywhere in the chain counts as a connection failure and
            // marks offline. A pure timeout marks offline only for CheckAsync; elsewhere it only
            // records LastError. Both throw OfflineException.
            if (timeoutIsOffline || !IsTimeout(e))
            {
                MarkOffline(e);
                throw new OfflineException(e);
            }

            // Langsom respons er ikke det samme som offline.
            LastError = e.Message;
            throw new OfflineException(e);
        }
        catch (Qualara.Core.Contract.Api.Response.Exceptions.AuthenticationRequiredException)
        {
            // An expired login clears the stored login and raises Changed before the refusal
            // reaches the caller.
            LogOut();
            throw new MisaviaRefusedException(Localization.Texts.L("Kassens login hos Sapera er udløbet. Log ind igen i menuen → Log kassen på Sapera."));
        }
        catch (Exception e) when (NotAnswered(e) is { } problem)
        {
            throw new MisaviaRefusedException(problem);
        }
        catch (Exception e) when (MisaviaRefusedException.IsMisaviaError(e))
        {
            throw new MisaviaRefusedException(e);
        }
    }

    /// <summary>Sapera svarede ikke med JSON. Giver en læsbar besked.</summary>
    public static string? NotAnswered(Exception error)
    {
        // Walks the inner-exception chain and returns on the first message that matches. For
        // example, path "/api/x" with status 404 yields a message naming that path and 404.
        for (var e = error; e is not null; e = e.InnerException)
        {
            var match = System.Text.RegularExpressions.Regex.Match(
                e.Message, @"^Received not JSON\s*\r?\nPath: (?<path>\S+)\s*\r?\nStatus code: (?<code>\d+)");
            if (match.Success)
                return Localization.Texts.LF("Sapera svarede ikke på {0} ({1}). Kaldet findes måske ikke i denne version af Sapera.",
                                      match.Groups["path"].Value, match.Groups["code"].Value);
        }
        // No match makes the when-filter in CallAsync false, so the next catch clause is tried.
        return null;
    }

    /// <summary>Kassens Sapera-nøgle lige nu.</summary>
    public async Task<string?> CurrentTokenAsync()
    {
        // No token while logged out or while offline is simulated; no network use then.
        if (_login is not { } login || SimulateOffline) return null;
        try
        {
            var clients = await ClientsAsync(login.GatewayUrl);
            // Refreshes on the thread pool, then returns whatever token _login holds afterwards,
            // refreshed or not.
            await Task.Run(() => RefreshIfNeededAsync(clients));
            return _login?.Token;
        }
        catch (Exception e) when (IsUnreachable(e))
        {
            // When Sapera cannot be reached, the stored token is still handed out while its expiry
            // lies in the future; an expired or unknown expiry gives null. Errors of other kinds
            // pass through to the caller.
            return _login?.TokenExpiresAt is { } until && until > _time.GetLocalNow() ? _login.Token : null;
        }
    }

    /// <summary>Svarer Sapera?</summary>
    public async Task<bool> CheckAsync()
    {
        // Without a login the check fails without calling Sapera.
        if (_login is null) return false;
        try
        {
            // Passes true so that a timeout during the check counts as offline, unlike ordinary
            // calls.
            await CallAsync(async clients =>
                (await clients.Resolve<IUserApiServiceAsyncClient>()
                    .GetCurrentUserAsync(new GetCurrentUserRequest())).UnwrapValue(), true, nameof(CheckAsync));
            return true;
        }
        catch (OfflineException)
        {
            return false;
        }
        catch (MisaviaRefusedException e)
        {
            LastError = e.Message;
            // A refusal neither sets nor clears IsOnline in CallAsync, so the answer is the state
            // from before the check.
            return IsOnline; // svarer, men sidder ikke som kasse
        }
    }

    /// <summary>Fornyer kassens nøgle, når den ellers er ved at udløbe.</summary>
    private static TimeSpan RefreshMargin { get; } = TimeSpan.FromMinutes(2);

    /// <summary>
    /// A refresh happens only with a known expiry at most RefreshMargin away and a stored refresh
    /// token. Expiry in 90 seconds triggers it (90 s ≤ 2 min); expiry in 5 minutes does not. A
    /// failed refresh is silent and keeps the old login.
    /// </summary>
    private async Task RefreshIfNeededAsync(IAppContainer clients)
    {
        var login = _login!;
        if (login.TokenExpiresAt is not { } expiresAt || expiresAt - _time.GetLocalNow() > RefreshMargin)
            return;
        if (login.RefreshToken is not { } refreshToken)
            return;

        var result = (await clients.Resolve<IAuthenticationApiServiceAsyncClient>()
            .LoginWithRefreshTokenAsync(new LoginWithRefreshTokenCommand
            {
                TenantDomainName = login.Tenant,
                RefreshToken = refreshToken,
                IssueRefreshToken = true,
            })).UnwrapValue();

        if (result.ResultCode != RefreshTokenLoginResultCode.Success)
            return; // faldt nøglen, så kommer kaldet selv nedenunder og melder det

        // When Sapera sends no new refresh token or expiry, the previous ones are kept, so a later
        // refresh can still run.
        _login = login with
        {
            Token = result.Token,
            TokenExpiresAt = result.ExpiresIn,
            RefreshToken = result.RefreshTokenInfo?.Token ?? login.RefreshToken,
            RefreshTokenExpiresAt = result.RefreshTokenInfo?.ExpiresIn ?? login.RefreshTokenExpiresAt,
        };
        // Saved right away, so storage and CopyLoginTo never hand out the replaced token.
        Save();
    }

    /// <summary>
    /// Lock-free fast path, then a second check under the semaphore, so concurrent callers build at
    /// most one container per gateway change.
    /// </summary>
    private async Task<IAppContainer> ClientsAsync(string gatewayUrl)
    {
        var clients = _clients; // hurtigt svar når det allerede findes
        if (clients is not null && _clientsGateway == gatewayUrl)
            return clients;

        await _clientsGate.WaitAsync().ConfigureAwait(false);
        try
        {
            if (_clients is null || _clientsGateway != gatewayUrl)
            {
                // Dannes på en baggrundstråd, ikke på kassens Dispatcher.
                var fresh = await Task.Run(() => JalbeZas.Build(gatewayUrl)).ConfigureAwait(false);
                // The old container is disposed only after the new one has been built; if Build
                // throws, the old container and gateway stay in place.
                _clients?.Dispose();
                _clients = fresh;
                _clientsGateway = gatewayUrl;
            }
            return _clients;
        }
        finally
        {
            _clientsGate.Release();
        }
    }

    /// <summary>Ventetiden som dage, timer, minutter og sekunder.</summary>
    public static string Delay(int totalSeconds)
    {
        (int Value, string One, string Many)[] parts =
        {
            (totalSeconds / 86400,       "dag",    "dage"),
            (totalSeconds / 3600 % 24,   "time",   "timer"),
            (totalSeconds / 60 % 60,     "minut",  "minutter"),
            (totalSeconds % 60,          "sekund", "sekunder"),
        };
        // Zero parts are left out and 1 takes the singular: 90061 gives "1 dag 1 time 1 minut 1
        // sekund". Zero or negative input leaves no part and gives "et øjeblik".
        var text = string.Join(" ", parts.Where(it => it.Value > 0).Select(it => $"{it.Value} {(it.Value == 1 ? it.One : it.Many)}"));
        return text.Length == 0 ? Localization.Texts.L("et øjeblik") : text;
    }

    /// <summary>
    /// Searches the whole inner-exception chain, so a wrapped HttpRequestException or cancellation
    /// still counts as unreachable.
    /// </summary>
    private static bool IsUnreachable(Exception e) =>
        e is HttpRequestException or TaskCanceledException or TimeoutException
        || e.InnerException is { } inner && IsUnreachable(inner);

    /// <summary>
    /// A timeout only when no HttpRequestException appears in the chain; an HttpRequestException
    /// wrapping a TimeoutException counts as a connection failure.
    /// </summary>
    public static bool IsTimeout(Exception e) =>
        !HasConnectionFailure(e) && HasTimeout(e);

    private static bool HasConnectionFailure(Exception e) =>
        e is HttpRequestException || e.InnerException is { } inner && HasConnectionFailure(inner);

    private static bool HasTimeout(Exception e) =>
        e is TaskCanceledException or TimeoutException
        || e.InnerException is { } inner && HasTimeout(inner);

    /// <summary>
    /// LastContact and LastError update on every success, but Changed fires only on the
    /// offline-to-online transition.
    /// </summary>
    private void MarkOnline()
    {
        var changed = !IsOnline;
        IsOnline = true;
        LastContact = _time.GetLocalNow();
        LastError = null;
        if (changed) Changed?.Invoke();
    }

    /// <summary>
    /// LastContact is left alone, so it keeps the time of the last successful contact.
    /// </summary>
    private void MarkOffline(Exception e)
    {
        var changed = IsOnline;
        IsOnline = false;
        LastError = e.Message;
        if (changed) Changed?.Invoke();
    }

    /// <summary>En kasse udvælges fra Saperas organisationsstruktur, ikke som et fast butik-nummer.</summary>
    public void UseOrganizationalUnit(int organizationalUnitId)
    {
        // Does nothing while logged out or when the unit is unchanged, so there is no save and no
        // event.
        if (_login is null || _login.OrganizationalUnitId == organizationalUnitId) return;
        _login = _login with { OrganizationalUnitId = organizationalUnitId };
        Save();
        Changed?.Invoke();
    }

    /// <summary>Baggrundsmotoren bruger samme Sapera-sessionsnøgle, ikke et andet login.</summary>
    public void CopyLoginTo(ISessionStorage target) =>
        target.Set(LoginKey, _login is null ? null : JsonSerializer.Serialize(_login));

    /// <summary>
    /// Logged out is stored as null under LoginKey, and Load reads null back as logged out.
    /// </summary>
    private void Save() => _storage.Set(LoginKey, _login is null ? null : JsonSerializer.Serialize(_login));

    /// <summary>
    /// Null comes back only when storage holds nothing under LoginKey.
    /// </summary>
    private static SaperaLogin? Load(ISessionStorage storage)
    {
        var raw = storage.Get(LoginKey);
        return raw is null ? null : JsonSerializer.Deserialize<SaperaLogin>(raw);
    }

    public void Dispose() => _clients?.Dispose();
}

/// <summary>Finder de enheder i organisationsstrukturen, som brugeren må se og sælge på.</summary>
public static class SellableStores
{
    private const string AccessPermission = "OrganizationalUnit.Access";
    private const string SellPermission = "pos.screen.create.new.sale";
    private const string NavigationEntity = "pos.navigation";
    /// <summary>
    /// Marks the root unit in the answer; AccessibleAsync keeps it only when includeRoot is true.
    /// </summary>
    private const int RootId = -1;

    /// <summary>Enhederne brugeren må se i strukturen.</summary>
    public static async Task<IReadOnlyList<OrganizationalUnit>> AccessibleAsync(IAppContainer clients, bool includeRoot)
    {
        // Archived units are always dropped. Positive ids are kept, the root only on request, and
        // zero or any other negative id never.
        var answer = (await clients.Resolve<IOrganizationalUnitApiServiceAsyncClient>()
            .GetAccessibleOrganizationalUnitsAsync(new GetAccessibleOrganizationalUnitsRequest
        {
            // Uden typen ser brugeren også enheder hun kun må redigere.
            PermissionTypeSystemName = AccessPermission,
        })).UnwrapValue();
        // Rod-enheden er ingen kasse; den tages kun med, når der bedes om den.
        return answer.Where(it => !it.IsArchived && (it.Id > 0 || includeRoot && it.Id == RootId)).ToList();
    }

    /// <summary>Enhederne brugeren må se, uden rod-enheden.</summary>
    public static Task<IReadOnlyList<OrganizationalUnit>> AccessibleAsync(IAppContainer clients) => AccessibleAsync(clients, false);

    /// <summary>
    /// Asks for the sell permission on the till-screen navigation entity for each unit, for the
    /// given user, in one request.
    /// </summary>
    public static async Task<IReadOnlyList<OrganizationalUnit>> SellableAsync(IAppContainer clients, int userId,
        IReadOnlyList<OrganizationalUnit> units)
    {
        // An empty list returns at once without calling Sapera.
        if (units.Count == 0) return Array.Empty<OrganizationalUnit>();

        // Salg kræver rettigheden på kasseskærmen, ikke bare på enheden
        var results = (await clients.Resolve<IPermissionApiServiceAsyncClient>().AreAllowedAsync(
            new AreAllowedRequest
            {
                EntitiesWithUnits = units.Select(it => new EntityReferenceWithUnit
                {
                    OrganizationalUnitId = it.Id,
                    EntityReference = new EntityReference { ExternalId = 1, TypeSystemName = NavigationEntity },
                }).ToList(),
                PermissionTypeSystemNames = new List<string> { SellPermission },
                TrusteeId = userId.ToOptional(),
            })).UnwrapValue();
        // Matches answers to units by position, so it relies on one result per unit in request
        // order; PermissionValues[0] is the single permission asked for.
        return units.Where((_, index) => results[index].PermissionValues[0] == PermissionValue.Allow).ToList();
    }
}
