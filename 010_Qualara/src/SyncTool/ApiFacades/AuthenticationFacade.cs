/*
 * Signs the Sync Tool in to the platform and answers permission questions for the signed-in user.
 * Init must run first, because GetToken and every check read the model's settings and session.
 * GetToken fills in the session token, the user id in settings, the accessible organizational
 * units and the chosen unit, and the permission and membership checks then use these. A token is
 * taken from the first source that works: the session's token, the ambient TokenContext token, a
 * stored refresh token, and finally a tenant, user and password login. After that it switches to
 * the requested organizational unit if that differs from the user's current one, and each new
 * refresh token is written back through Registry.
 */
using System.Security.Authentication;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Tokens;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Properties;
using Qualara.SyncTool.Sync;
using Qualara.SyncTool.Sync.BaseClasses;
using Qualara.Security.Web.ServiceClients;

namespace Qualara.SyncTool.ApiFacades
{
    public class AuthenticationFacade
    {
        private readonly IAuthenticationApiServiceClient _authenticationClient;
        private readonly IOrganizationalUnitApiServiceClient _organizationalUnitApiServiceClient;
        private readonly IPermissionApiServiceClient _permissionApiServiceClient;
        private readonly IUserApiServiceClient _userApiServiceClient;
        private readonly IMembershipApiServiceClient _membershipApiServiceClient;
        /// <summary>
        /// Set by Init and null until then, so calling GetToken or a permission check before Init
        /// throws a NullReferenceException.
        /// </summary>
        private Model _model = null!;
        private Settings _settings = null!;
        private ActiveSessionInfo _activeSessionInfo = null!;

        public AuthenticationFacade(
            IAuthenticationApiServiceClient authenticationClient,
            IOrganizationalUnitApiServiceClient organizationalUnitApiServiceClient,
            IPermissionApiServiceClient permissionApiServiceClient,
            IUserApiServiceClient userApiServiceClient,
            IMembershipApiServiceClient membershipApiServiceClient)
        {
            _authenticationClient = authenticationClient;
            _organizationalUnitApiServiceClient = organizationalUnitApiServiceClient;
            _permissionApiServiceClient = permissionApiServiceClient;
            _userApiServiceClient = userApiServiceClient;
            _membershipApiServiceClient = membershipApiServiceClient;
        }

        /// <summary>
        /// Filled by GetToken only on its locked login path; the early returns for a session or
        /// ambient token leave it unchanged.
        /// </summary>
        public IList<OrganizationalUnit> AccessibleOrganizationalUnits { get; set; } = null!;
        public OrganizationalUnit OrganizationalUnit { get; private set; } = null!;

        public void Init(Model model)
        {
            _model = model;
            _settings = model.Settings;
            _activeSessionInfo = model.ActiveSessionInfo;
        }

        // No secret or raw token value is ever written; only its last four characters.
        private static string Mask(string? secret)
        {
            // Example: "abcdef" becomes "****cdef", while "abcd" or anything shorter becomes just
            // "****", so short values reveal no characters.
            if (string.IsNullOrEmpty(secret))
                return "(none)";

            if (secret.Length > 4)
                return "****" + secret.Substring(secret.Length - 4);

            return "****";
        }

        public string GetToken()
        {
            // A token already held in the session is returned first, so calls after a successful
            // one make no server calls.
            if (!string.IsNullOrEmpty(_activeSessionInfo.Token))
                return _activeSessionInfo.Token!;

            // An ambient token from an enclosing TokenContext scope is returned without being
            // stored in the session.
            var ambientToken = TokenContext.Current.GetCurrentToken();
            if (!string.IsNullOrEmpty(ambientToken))
                return ambientToken!;

            var baseAction = _model.SelectedAction;
            var session = _activeSessionInfo;
            string? refreshToken = null;
            int? userId = null;

            // Serialize the whole login flow (Login + LoginToOrganizationalUnit +
            // SetRefreshToken) across every Sync Tool run for this exact user, so parallel
            // instances cannot issue competing sign-ins that invalidate each other's
            // tokens; then re-check the shared refresh token - whoever won the race already
            // logged in, and this instance renews from the freshly stored token instead.
            using (SharedTokenStore.AcquireLoginLock(session.Tenant, session.User))
            {
                // Read inside the lock so that a refresh token stored by a run that held the lock
                // just before is picked up here.
                refreshToken = Registry.GetRefreshToken(_activeSessionInfo.Tenant, _activeSessionInfo.User);

                // Logging in with a refresh token before the initial login call.
                _activeSessionInfo.Token = GetRefreshTokenIfPossible(baseAction, ref refreshToken, ref userId);

                // Empty here means either no refresh token was stored, or renewal failed while a
                // password is available; only then is a password login attempted.
                if (string.IsNullOrWhiteSpace(_activeSessionInfo.Token))
                {
                    if (string.IsNullOrWhiteSpace(session.Tenant) ||
                        string.IsNullOrWhiteSpace(session.User) ||
                        string.IsNullOrWhiteSpace(session.Password))
                    {
                        // Tokens appear only through Mask, and the password is not placed in the
                        // message.
                        throw new InvalidCredentialException($"{Resource.InvalidCredentials}. Tenant: {session.Tenant} User: {session.User} RefreshToken: {Mask(refreshToken)} Token: {Mask(_activeSessionInfo.Token)} SettingsToken: {Mask(session.Token)} ModelError: {_model.Error}");
                    }

                    // A whitespace-only one-time password is sent as absent, and any other is
                    // trimmed before sending.
                    var loginResult = _authenticationClient
                        .Login(new LoginCommand
                        {
                            TenantDomainName = session.Tenant,
                            UserNameOrEMail = session.User,
                            Password = session.Password,
                            OneTimePassword = string.IsNullOrWhiteSpace(session.OneTimePassword) ? null : Optional.New(session.OneTimePassword!.Trim())
                        })
                        .UnwrapValue();

                    // Callers can catch this exception to prompt for a code; IsInvalid tells a
                    // rejected code apart from a missing one.
                    if (loginResult.ResultCode is
                        LoginResultCode.OneTimePasswordRequired or
                        LoginResultCode.InvalidOneTimePassword)
                    {
                        throw new OneTimePasswordRequiredException(
                            loginResult.ResultCode == LoginResultCode.InvalidOneTimePassword,
                            $"{loginResult.ResultCode}. {SessionText()}");
                    }

                    if (loginResult.ResultCode != LoginResultCode.Success)
                    {
                        throw new InvalidCredentialException($"{Resource.InvalidCredentials}: {loginResult.ResultCode}. {SessionText()}");
                    }

                    _activeSessionInfo.Token = loginResult.Token!;
                    userId = loginResult.UserInfo.Id;
                    refreshToken = loginResult.RefreshTokenInfo.Token;
                    // Stored at once so that a run waiting on the lock renews from this refresh
                    // token instead of logging in again.
                    Registry.SetRefreshToken(session.Tenant, session.User, refreshToken);
                    baseAction?.AddToJobResult($"Logging in user credentials {session.User} succeeded. New token {Mask(_activeSessionInfo.Token)}. Refresh token: {Mask(refreshToken)}");
                }

                // Makes the new token ambient for the following API calls, which must therefore
                // run inside this scope.
                using (TokenContext.BeginScope(_activeSessionInfo.Token))
                {
                    AccessibleOrganizationalUnits = _organizationalUnitApiServiceClient.GetAccessibleOrganizationalUnits(new GetAccessibleOrganizationalUnitsRequest { PermissionTypeSystemName = "OrganizationalUnit.Access" }).UnwrapValue();
                    // Kept in settings because GetIsAllowed and the membership check read the
                    // trustee id from there.
                    _settings.UserId = userId.GetValueOrDefault();

                    // Determine desired OU: from settings or fallback to user's current OU
                    var currentUser = _userApiServiceClient.GetCurrentUser(new GetCurrentUserRequest()).UnwrapValue();

                    // A configured unit is matched by display name, ignoring case under the
                    // current culture. Otherwise the user's current unit is used. SingleOrDefault
                    // throws InvalidOperationException if two accessible units match.
                    OrganizationalUnit = !string.IsNullOrWhiteSpace(_activeSessionInfo.OrganizationalUnit)
                        ? AccessibleOrganizationalUnits.SingleOrDefault(ou => ou.DisplayName.Equals(_activeSessionInfo.OrganizationalUnit, StringComparison.CurrentCultureIgnoreCase))!
                        : AccessibleOrganizationalUnits.SingleOrDefault(ou => ou.Id == currentUser.OrganizationalUnitId)!;

                    // Also reached when the configured name is not among the accessible units.
                    if (OrganizationalUnit == null)
                    {
                        throw new Exception(Resource.InvalidOU + " " + _activeSessionInfo.OrganizationalUnit);
                    }

                    // Ensure sessionInfo reflects the resolved ou
                    _activeSessionInfo.OrganizationalUnitId = OrganizationalUnit.Id;
                    // The session keeps the resolved id and exact display name, which the later
                    // permission and membership checks send.
                    _activeSessionInfo.OrganizationalUnit = OrganizationalUnit.DisplayName;

                    // If user is already in the desired OU, keep the token and return
                    if (OrganizationalUnit.Id == currentUser.OrganizationalUnitId)
                        return _activeSessionInfo.Token!;

                    // Switch to desired OU
                    var loginToOuResult = _authenticationClient
                        .LoginToOrganizationalUnit(new LoginToOrganizationalUnitCommand { OrganizationalUnitId = _activeSessionInfo.OrganizationalUnitId })
                        .UnwrapValue();

                    // The token issued for the new unit replaces the earlier one, and its refresh
                    // token is stored for the next run.
                    _activeSessionInfo.Token = loginToOuResult.Token!;
                    refreshToken = loginToOuResult.RefreshTokenInfo.Token;
                    Registry.SetRefreshToken(session.Tenant, session.User, refreshToken);
                    baseAction?.AddToJobResult($"Logging in to ou {_activeSessionInfo.OrganizationalUnit} succeeded. New token {Mask(_activeSessionInfo.Token)}. Refresh token: {Mask(refreshToken)}");
                    return _activeSessionInfo.Token;
                }
            }
        }

        private string SessionText() => $"Tenant: {_activeSessionInfo.Tenant} User: {_activeSessionInfo.User}";

        /// <summary>
        /// Returns a renewed token and updates refreshToken and userId on success. It returns null
        /// and clears refreshToken to request a password login when renewal fails but a password is
        /// set, and throws InvalidCredentialException when renewal fails and no password is set.
        /// </summary>
        private string GetRefreshTokenIfPossible(BaseAction? baseAction, ref string? refreshToken, ref int? userId)
        {
            string? token;
            if (!string.IsNullOrEmpty(refreshToken))
            {
                var refreshLoginResult = _authenticationClient.LoginWithRefreshToken(new LoginWithRefreshTokenCommand 
                { 
                    RefreshToken = refreshToken,
                    TenantDomainName = _activeSessionInfo.Tenant,
                    IssueRefreshToken = true
                });

                // A failed call and an unsuccessful result code are handled the same way: fall
                // back to the password if there is one, otherwise throw.
                if (refreshLoginResult.IsFailed)
                {
                    if (!string.IsNullOrWhiteSpace(_activeSessionInfo.Password))
                    {
                        refreshToken = null;
                        return null!;
                    }

                    // Records the message as the model's login error and general error, then
                    // throws with the model's error text.
                    _model.AddError(_model.LoginError = "Login with refresh token failed. " + SessionText());
                    throw new InvalidCredentialException(_model.Error!);
                }
                
                var refreshTokenResult = refreshLoginResult.UnwrapValue();

                // Check if refresh token login was successful
                if (refreshTokenResult.ResultCode == RefreshTokenLoginResultCode.Success)
                {
                    // IssueRefreshToken is true, so the server returns a new refresh token, and
                    // that one is stored in place of the old one.
                    refreshToken = refreshTokenResult.RefreshTokenInfo.Token;

                    // Cache refresh token if it was regenerated
                    Registry.SetRefreshToken(_activeSessionInfo.Tenant, _activeSessionInfo.User, refreshToken);
                    token = refreshTokenResult.Token;
                    userId = refreshTokenResult.UserInfo.Id;
                    baseAction?.AddToJobResult($"Logging in with refresh token {Mask(refreshToken)} succeeded. New token {Mask(token)}. Refresh token: {Mask(refreshToken)}");
                }
                else
                {
                    if (!string.IsNullOrWhiteSpace(_activeSessionInfo.Password))
                    {
                        refreshToken = null;
                        return null!;
                    }

                    throw new InvalidCredentialException($"Refresh token failed: {refreshTokenResult.ResultCode}. {SessionText()}");
                }
            }
            else
            {
                // With no stored refresh token, the session token is returned unchanged, and
                // GetToken's emptiness check decides whether a password login follows.
                token = _activeSessionInfo.Token;
            }

            return token;
        }

        /// <summary>
        /// Checks the permission on the active organizational unit; see GetIsAllowed.
        /// </summary>
        public bool GetIsAllowedToUseSyncTool() => GetIsAllowed("financial.import.export.use");

        public bool GetIsSetupAllowed() => GetIsAllowed("financial.import.export.setup");

        public bool GetIsAdministrator() => GetIsAdministrator(allowPrivilegedName: true);

        // Effective-admin check: when allowed, a login whose user name states that it is a
        // privileged account counts as administrator; otherwise the user must be a direct
        // member of the "Administrators" group.
        public bool GetIsAdministrator(bool allowPrivilegedName)
        {
            if (allowPrivilegedName && IsPrivilegedByName(_activeSessionInfo.User))
            {
                return true;
            }

            var result = _membershipApiServiceClient.IsGroupMember(new IsGroupMemberRequest
            {
                IdentifyBy = IdentifyGroupBy.Name,
                GroupName = Optional.New("Administrators"),
                TrusteeId = Optional.New(_settings.UserId),
                OrganizationalUnitId = Optional.New(_activeSessionInfo.OrganizationalUnitId)
            });
            // A failed membership call counts as not a member instead of throwing.
            return !result.IsFailed && result.UnwrapValue();
        }

        private static bool IsPrivilegedByName(string? userName)
        {
            if (string.IsNullOrWhiteSpace(userName))
            {
                return false;
            }
            return userName.Contains("admin", StringComparison.OrdinalIgnoreCase)
                || userName.Contains("synctool", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Needs a prior GetToken, because it sends the user id and the unit id that GetToken
        /// stored.
        /// </summary>
        private bool GetIsAllowed(string permissionTypeSystemName)
        {
            var result = _permissionApiServiceClient.IsAllowed(new IsAllowedRequest
            {
                TrusteeId = Optional.New(_settings.UserId),
                PermissionTypeSystemName = permissionTypeSystemName,
                EntityReferenceWithUnit = new EntityReferenceWithUnit 
                { 
                    OrganizationalUnitId = _activeSessionInfo.OrganizationalUnitId,
                    EntityReference = new EntityReference
                    {
                        ExternalId = _activeSessionInfo.OrganizationalUnitId,
                        TypeSystemName = "Security.OrganizationalUnit"
                    }
                }
            });
            // Only an explicit Allow returns true; any other permission value returns false.
            return result.UnwrapValue() == PermissionValue.Allow;
        }
    }

    /// <summary>
    /// Raised by GetToken when the server asks for a one-time password or rejects the one sent.
    /// </summary>
    public sealed class OneTimePasswordRequiredException : Exception
    {
        public OneTimePasswordRequiredException(bool isInvalid, string message) : base(message)
        {
            IsInvalid = isInvalid;
        }

        public bool IsInvalid { get; }
    }
}
