/*
 * Logs in to Misavia for one environment and prints a bearer token. Run first replaces the
 * dependency container, then resolves the authentication client that GetToken needs. GetToken
 * tries three sources in order: a token already in the current TokenContext, then the refresh
 * token stored in Registry for the tenant and user, then tenant, user and password. Each
 * successful login writes its new refresh token back to Registry for the next run.
 */
using System.Security.Authentication;
using Qualara.Core.Container;
using Qualara.Core.Contract.App;
using Qualara.Core.Contract.Tokens;
using Qualara.Security.Web.ServiceClients;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync;
using ManyConsole;

namespace Qualara.SyncTool.Console.Commands.Cmd;

public class LoginCommand : ConsoleCommand
{
    private string _environment;
    private string _tenant;
    private string _user;
    private string _password;
    private IAuthenticationApiServiceClient _authenticationClient;

    public LoginCommand()
    {
        IsCommand("Login", "Logins to Misavia and thereby refresh token");

        HasRequiredOption("environment=", "", s => _environment = s);
        HasRequiredOption("tenant=", "", s => _tenant = s);
        HasRequiredOption("user=", "", s => _user = s);
        HasRequiredOption("password=", "", s => _password = s);
    }

    public IAppContainer? AppContainer { get; set; }

    public override int Run(string[] remainingArguments)
    {
        // Any container from an earlier Run is disposed before it is replaced.
        AppContainer?.Dispose();
        AppContainer = ContainerFactory.Create(_environment);
        // GetToken uses _authenticationClient on both login paths, so this must be set before
        // GetToken is called.
        _authenticationClient = AppContainer.Resolve<IAuthenticationApiServiceClient>();
        System.Console.WriteLine(GetToken());
        
        return 0;
    }

    public string GetToken()
    {
        // A token already present in the current scope is returned as is, with no login call.
        var token = TokenContext.Current.GetCurrentToken();
        if (!string.IsNullOrEmpty(token))
            return token;

        var refreshtoken = Registry.GetRefreshToken(_tenant, _user);
        string? newToken = null;
        if (!string.IsNullOrEmpty(refreshtoken))
        {
            // IssueRefreshToken asks for a new refresh token, which replaces the stored one when
            // the login succeeds.
            var loginResult = _authenticationClient.LoginWithRefreshToken(new LoginWithRefreshTokenCommand
            {
                RefreshToken = refreshtoken,
                TenantDomainName = _tenant,
                IssueRefreshToken = true
            });

            if (loginResult.IsFailed)
            {
                System.Console.WriteLine("Login with refresh token failed");
            }
         
            var refreshTokenLoginResult = loginResult.UnwrapValue();

            if (refreshTokenLoginResult.ResultCode == RefreshTokenLoginResultCode.Success)
            {
                refreshtoken = refreshTokenLoginResult.RefreshTokenInfo.Token;
                Registry.SetRefreshToken(_tenant, _user, refreshtoken);

                newToken = refreshTokenLoginResult.Token;
            }
            else
                System.Console.WriteLine($"Refresh token failed: {refreshTokenLoginResult.ResultCode.ToString()}");
        }

        // Reached when no refresh token was stored or the refresh login did not succeed. In that
        // case it falls back to a password login.
        if (string.IsNullOrWhiteSpace(newToken))
        {
            if (string.IsNullOrWhiteSpace(_tenant) ||
                string.IsNullOrWhiteSpace(_user) ||
                string.IsNullOrWhiteSpace(_password))
            {
                // The refresh token is shown only as "***" in the message. Token is always empty
                // at this point.
                throw new InvalidCredentialException(
                    $"Invalid credentials. Tenant: {_tenant} User: {_user} RefreshToken: {(string.IsNullOrEmpty(refreshtoken) ? "" : "***")} Token: {newToken}");
            }

            var loginResult = _authenticationClient.Login(new Qualara.Security.Web.ServiceClients.LoginCommand
                {
                    TenantDomainName = _tenant,
                    UserNameOrEMail = _user,
                    Password = _password
                })
                .UnwrapValue();

            // Any result code other than Success throws, with that code in the message.
            if (loginResult.ResultCode != LoginResultCode.Success)
            {
                throw new InvalidCredentialException(
                    $"Invalid credentials: {loginResult.ResultCode}");
            }

            newToken = loginResult.Token;
            refreshtoken = loginResult.RefreshTokenInfo.Token;
            // Storing the refresh token lets the next GetToken take the refresh path.
            Registry.SetRefreshToken(_tenant, _user, refreshtoken);
        }

        return newToken;
    }
}
