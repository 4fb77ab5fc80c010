using Qualara.Core.Container;
using Qualara.Core.Contract.App;
using Qualara.Core.Contract.Tokens;
using Qualara.Core.Contract.WebClient;
using Qualara.Security.Web.ServiceClients;
using Qualara.SyncTool.ApiFacades;

namespace Qualara.SyncTool.Common.Session;

/// <summary>
/// Logs a user in to the web client the way the GUI does, for the headless runner.
///
/// A valid token is not enough on its own: the web client also has to allow this tool
/// and work out the organizational unit.
/// </summary>
public sealed class SyncToolLogin : IDisposable
{
    // The caller's address, handed on so it lands in the host's access log instead
    // of this tool's own address.
    private const string ForwardedForHeader = "X-Forwarded-For";

    private readonly Model _model;

    private readonly bool _allowPrivilegedName;

    private readonly string? _forwardedClientIp;

    /// <summary>
    /// Replaced on each authentication; disposed before a new one is created.
    /// </summary>
    private IAppContainer? _appContainer;

    public SyncToolLogin(Model model, bool allowPrivilegedName = true, string? forwardedClientIp = null)
    {
        _model = model;
        _allowPrivilegedName = allowPrivilegedName;
        _forwardedClientIp = forwardedClientIp;
    }

    public SyncToolAccess? Access { get; private set; }

    public async Task<bool> LoginAsync(Func<IReadOnlyList<string>, string, Task<string?>> chooseOrgUnit, string noPermissionMessage)
    {
        ActiveSessionInfo activeSessionInfo = _model.ActiveSessionInfo;

        (AuthenticationFacade facade, bool needsOrganizationalUnit) = Authenticate(noPermissionMessage);

        if (needsOrganizationalUnit)
        {
            IReadOnlyList<string> units = facade.AccessibleOrganizationalUnits.Select(it => it.DisplayName).ToList();

            // A single accessible unit is taken without asking; authenticating again gives a token
            // for that unit.
            if (units.Count == 1)
            {
                activeSessionInfo.OrganizationalUnit = units[0];
                Authenticate(noPermissionMessage);
            }
            else if (units.Count > 1)
            {
                // The current unit is passed so the chooser can preselect it.
                string? chosen = await chooseOrgUnit(units, activeSessionInfo.OrganizationalUnit);

                // A cancelled choice, or the unit already in use, keeps the existing token.
                if (chosen is not null && chosen != facade.OrganizationalUnit?.DisplayName)
                {
                    activeSessionInfo.OrganizationalUnit = chosen;
                    Authenticate(noPermissionMessage);
                }
            }
        }

        // Success means a token was stored; authentication failures surface as exceptions instead.
        return !string.IsNullOrWhiteSpace(activeSessionInfo.Token);
    }

    /// <summary>
    /// Adopts a login token another tool already has, without asking for anything.
    /// </summary>
    /// <remarks>
    /// The organizational unit is read off the token through the current user
    /// rather than taken on trust, since the unit a token was issued for and the
    /// unit the settings name may disagree.
    /// </remarks>
    public void AdoptToken(string token, string noPermissionMessage)
    {
        ActiveSessionInfo activeSessionInfo = _model.ActiveSessionInfo;
        // Accepts a token with or without the "Bearer " prefix, compared ignoring case.
        string bearer = token.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? token : "Bearer " + token;

        _appContainer?.Dispose();
        _appContainer = ContainerFactory.Create(activeSessionInfo.TargetPlatform);

        if (!string.IsNullOrWhiteSpace(_forwardedClientIp))
        {
            _appContainer.Resolve<WebClientConfiguration>().Headers[ForwardedForHeader] = _forwardedClientIp;
        }

        using (TokenContext.BeginScope(bearer))
        {
            GetCurrentUserResult current = _appContainer.Resolve<IUserApiServiceClient>()
                .GetCurrentUser(new GetCurrentUserRequest()).UnwrapValue();

            IList<OrganizationalUnit> units = _appContainer.Resolve<IOrganizationalUnitApiServiceClient>()
                .GetAccessibleOrganizationalUnits(new GetAccessibleOrganizationalUnitsRequest
                {
                    PermissionTypeSystemName = "OrganizationalUnit.Access"
                }).UnwrapValue();

            var previousTenant = activeSessionInfo.Tenant;
            var previousUser = activeSessionInfo.User;
            var previousUnitId = activeSessionInfo.OrganizationalUnitId;
            var previousUnit = activeSessionInfo.OrganizationalUnit;
            var previousUserId = _model.Settings.UserId;

            activeSessionInfo.Tenant = current.TenantName;
            activeSessionInfo.User = current.User.Name;
            activeSessionInfo.OrganizationalUnitId = current.OrganizationalUnitId;
            // If the token's unit is not among the accessible ones, the unit name stays empty
            // rather than null.
            activeSessionInfo.OrganizationalUnit = units.FirstOrDefault(it => it.Id == current.OrganizationalUnitId)?.DisplayName
                ?? string.Empty;

            _model.Settings.UserId = current.User.Id;

            AuthenticationFacade authenticationFacade = _appContainer.Resolve<AuthenticationFacade>();
            authenticationFacade.Init(_model);

            // The token is stored only after the permission check, so a refused token never
            // becomes the session token.
            if (!authenticationFacade.GetIsAllowedToUseSyncTool())
            {
                activeSessionInfo.Tenant = previousTenant;
                activeSessionInfo.User = previousUser;
                activeSessionInfo.OrganizationalUnitId = previousUnitId;
                activeSessionInfo.OrganizationalUnit = previousUnit;
                _model.Settings.UserId = previousUserId;
                throw new UnauthorizedAccessException(noPermissionMessage);
            }

            _model.AllowSetup = authenticationFacade.GetIsSetupAllowed();
            _model.IsAdministrator = authenticationFacade.GetIsAdministrator(_allowPrivilegedName);
            Access = new SyncToolAccess(_model.IsAdministrator, _model.AllowSetup);
            activeSessionInfo.Token = bearer;
        }
    }

    /// <summary>
    /// The web client user a token belongs to, for attributing what a run does to
    /// the right person. Nothing the caller puts inside the token is trusted for this.
    /// </summary>
    public int? UserIdOf(string token)
    {
        return IdentityOf(token)?.UserId;
    }

    /// <summary>
    /// The account and organizational unit a token was issued for, as the web client
    /// reports them.
    /// </summary>
    public (int UserId, int OrganizationalUnitId)? IdentityOf(string token)
    {
        // Without a container from a previous login or adoption, no token can be checked, so the
        // result is null.
        if (_appContainer is null)
        {
            return null;
        }

        string bearer = token.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? token : "Bearer " + token;

        using (TokenContext.BeginScope(bearer))
        {
            Qualara.Core.Contract.Api.Response.Response<GetCurrentUserResult> result =
                _appContainer.Resolve<IUserApiServiceClient>().GetCurrentUser(new GetCurrentUserRequest());

            // A failed lookup or a missing user gives null instead of throwing, unlike AdoptToken.
            GetCurrentUserResult? current = result.IsFailed ? null : result.UnwrapValue();
            if (current?.User is null)
            {
                return null;
            }

            return (current.User.Id, current.OrganizationalUnitId);
        }
    }

    public void Dispose()
    {
        _appContainer?.Dispose();
        _appContainer = null;
    }

    private (AuthenticationFacade Facade, bool NeedsOrganizationalUnit) Authenticate(string noPermissionMessage)
    {
        ActiveSessionInfo activeSessionInfo = _model.ActiveSessionInfo;

        // A fresh container per attempt keeps nothing from an earlier platform or login.
        _appContainer?.Dispose();
        _appContainer = ContainerFactory.Create(activeSessionInfo.TargetPlatform);

        if (!string.IsNullOrWhiteSpace(_forwardedClientIp))
        {
            _appContainer.Resolve<WebClientConfiguration>().Headers[ForwardedForHeader] = _forwardedClientIp;
        }

        AuthenticationFacade authenticationFacade = _appContainer.Resolve<AuthenticationFacade>();
        authenticationFacade.Init(_model);

        // Read before the token is fetched, so it reflects whether a unit was set when this
        // attempt began.
        bool needsOrganizationalUnit = string.IsNullOrWhiteSpace(activeSessionInfo.OrganizationalUnit);

        string token;
        try
        {
            token = authenticationFacade.GetToken();
        }
        catch (OneTimePasswordRequiredException)
        {
            // The flag lets the caller ask for a one-time password; the exception still
            // propagates.
            activeSessionInfo.IsOneTimePasswordRequested = true;
            throw;
        }
        finally
        {
            // A password, PIN or code is usually single-use, so it must never outlive
            // one login attempt.
            activeSessionInfo.OneTimePassword = null;
        }

        // Reached only when a token was issued, so the request flag is cleared only on success.
        activeSessionInfo.IsOneTimePasswordRequested = false;

        using (TokenContext.BeginScope(token))
        {
            // Permission queries run under the new token, not any token set earlier.
            if (!authenticationFacade.GetIsAllowedToUseSyncTool())
            {
                throw new UnauthorizedAccessException(noPermissionMessage);
            }

            _model.AllowSetup = authenticationFacade.GetIsSetupAllowed();
            _model.IsAdministrator = authenticationFacade.GetIsAdministrator(_allowPrivilegedName);
            Access = new SyncToolAccess(_model.IsAdministrator, _model.AllowSetup);

            activeSessionInfo.Token = token;
        }

        return (authenticationFacade, needsOrganizationalUnit);
    }
}
