using System;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.WebClient;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;

namespace Qualara.Security.Web.ServiceClients
{
  /// <summary>
  /// Created by the dependency container, which the analyzer cannot see, hence the suppression.
  /// </summary>
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "Instantiated by injection")]
  internal class AuthenticationApiServiceClient : WebClient<IAuthenticationApiServiceAsyncClient>, IAuthenticationApiServiceAsyncClient, IAuthenticationApiServiceClient
  {
    public AuthenticationApiServiceClient(WebClientConfiguration config, ILog<AuthenticationApiServiceClient> log,
      IHttpSender httpSender) : base(config, log, httpSender)
    {
    }

    /// <summary>
    /// The client serves as its own async service, so the base class routes calls back into this
    /// instance.
    /// </summary>
    public override IAuthenticationApiServiceAsyncClient Service => this;

    /// <summary>
    /// Userz re-login using refresh token
    /// Authorization: UserId (refreshToken user element)
    /// </summary>

    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:DoNotValidateArgumentsOfPublicMethods", Justification = "Validation is done by JSON")]
    public Task<Response<UserTokens>> GenerateUserTokensAsync(GenerateUserTokensCommand command)
    {
      // Each operation exists as an async and a sync pair posting to the same
      // security/authentication route; change the segment in both.
      var task = _httpSender.PostAsync<Response<UserTokens>>(command, "security", "authentication", "generateUserTokens");
      // The returned awaitable is discarded, so this call leaves the task unchanged and callers
      // still capture their own context unless they configure it.
      task.ConfigureAwait(false);
      return task;
    }

    /// <summary>
    /// Userz re-login using refresh token
    /// Authorization: UserId (refreshToken user element)
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:DoNotValidateArgumentsOfPublicMethods", Justification = "Validation is done by JSON")]
    public Response<UserTokens> GenerateUserTokens(GenerateUserTokensCommand command)
    {
      // Sync calls log the full exception at warning level, then rethrow without wrapping, so the
      // original type and stack survive.
      try
      {
        return _httpSender.Post<Response<UserTokens>>(command, "security", "authentication", "generateUserTokens");
      }
      catch (Exception e)
      {
        _log.Warn(e.ToString());
        throw;
      }
    }
    /// <summary>
    /// Authenticates the user and returns the user, session or an error
    /// </summary>
    /// <param name="command">Record containing data for authentication</param>
    /// <returns>A unique session token</returns>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:DoNotValidateArgumentsOfPublicMethods", Justification = "Validation is done by JSON")]
    public Task<Response<LoginResult>> LoginAsPredefinedUserAsync(LoginAsPredefinedUserCommand command)
    {
      // Posts to the loginAsPredefinedUser route; the result type is LoginResult, the same as a
      // plain login.
      var task = _httpSender.PostAsync<Response<LoginResult>>(command, "security", "authentication", "loginAsPredefinedUser");
      task.ConfigureAwait(false);
      return task;
    }

    /// <summary>
    /// Authenticates the user and returns the user, session or an error
    /// </summary>
    /// <param name="command">Record containing data for authentication</param>
    /// <returns>A unique session token</returns>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:DoNotValidateArgumentsOfPublicMethods", Justification = "Validation is done by JSON")]
    public Response<LoginResult> LoginAsPredefinedUser(LoginAsPredefinedUserCommand command)
    {
      // Same log-and-rethrow pattern as every sync call in this client.
      try
      {
        return _httpSender.Post<Response<LoginResult>>(command, "security", "authentication", "loginAsPredefinedUser");
      }
      catch (Exception e)
      {
        _log.Warn(e.ToString());
        throw;
      }
    }
    /// <summary>
    /// Authenticates the user and returns the user, session or an error
    /// </summary>
    /// <param name="command">Record containing data for authentication</param>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:DoNotValidateArgumentsOfPublicMethods", Justification = "Validation is done by JSON")]
    public Task<Response<LoginResult>> LoginAsync(LoginCommand command)
    {
      // Plain credential login; the session token comes back inside the LoginResult.
      var task = _httpSender.PostAsync<Response<LoginResult>>(command, "security", "authentication", "login");
      task.ConfigureAwait(false);
      return task;
    }

    /// <summary>
    /// Authenticates the user and returns the user, session or an error
    /// </summary>
    /// <param name="command">Record containing data for authentication</param>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:DoNotValidateArgumentsOfPublicMethods", Justification = "Validation is done by JSON")]
    public Response<LoginResult> Login(LoginCommand command)
    {
      try
      {
        // Same route as the async login above; the two must stay in step.
        return _httpSender.Post<Response<LoginResult>>(command, "security", "authentication", "login");
      }
      catch (Exception e)
      {
        _log.Warn(e.ToString());
        throw;
      }
    }
    /// <summary>
    /// This operation is intended for Template Users only.
    /// It handles switching the operational context of a template user to another organizational unit.
    /// Authorization: None
    /// Required previously executed other commands: None
    /// Required commands to run afterwards: Logout
    /// </summary>
    /// <param name="command">Record containing data for logging into template</param>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:DoNotValidateArgumentsOfPublicMethods", Justification = "Validation is done by JSON")]
    public Task<Response<LoginResult>> LoginIntoTemplateAsync(LoginIntoTemplateCommand command)
    {
      // A template user who enters a template this way must end with Logout, as the summary
      // states.
      var task = _httpSender.PostAsync<Response<LoginResult>>(command, "security", "authentication", "loginIntoTemplate");
      task.ConfigureAwait(false);
      return task;
    }

    /// <summary>
    /// This operation is intended for Template Users only.
    /// It handles switching the operational context of a template user to another organizational unit.
    /// Authorization: None
    /// Required previously executed other commands: None
    /// Required commands to run afterwards: Logout
    /// </summary>
    /// <param name="command">Record containing data for logging into template</param>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:DoNotValidateArgumentsOfPublicMethods", Justification = "Validation is done by JSON")]
    public Response<LoginResult> LoginIntoTemplate(LoginIntoTemplateCommand command)
    {
      try
      {
        // Shares the loginIntoTemplate route with the async version.
        return _httpSender.Post<Response<LoginResult>>(command, "security", "authentication", "loginIntoTemplate");
      }
      catch (Exception e)
      {
        _log.Warn(e.ToString());
        throw;
      }
    }
    /// <summary>
    /// Authenticates the user for to be able to do operations on the behalf of other user
    /// </summary>
    /// <param name="command">Record containing data for authentication</param>
    /// <returns> An unique session token.
    /// </returns>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:DoNotValidateArgumentsOfPublicMethods", Justification = "Validation is done by JSON")]
    public Task<Response<LoginResult>> LoginOnBehalfAsync(LoginOnBehalfCommand command)
    {
      // Posts to loginOnBehalf, which returns the same LoginResult shape as a normal login.
      var task = _httpSender.PostAsync<Response<LoginResult>>(command, "security", "authentication", "loginOnBehalf");
      task.ConfigureAwait(false);
      return task;
    }

    /// <summary>
    /// Authenticates the user for to be able to do operations on the behalf of other user
    /// </summary>
    /// <param name="command">Record containing data for authentication</param>
    /// <returns> An unique session token.
    /// </returns>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:DoNotValidateArgumentsOfPublicMethods", Justification = "Validation is done by JSON")]
    public Response<LoginResult> LoginOnBehalf(LoginOnBehalfCommand command)
    {
      try
      {
        // Shares the loginOnBehalf route with the async version.
        return _httpSender.Post<Response<LoginResult>>(command, "security", "authentication", "loginOnBehalf");
      }
      catch (Exception e)
      {
        _log.Warn(e.ToString());
        throw;
      }
    }
    /// <summary>
    /// Handles switching the operational context of a user to a new organizational unit.
    /// </summary>
    /// <param name="command">Record containing data for logging into an organizational unit</param>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:DoNotValidateArgumentsOfPublicMethods", Justification = "Validation is done by JSON")]
    public Task<Response<LoginResult>> LoginToOrganizationalUnitAsync(LoginToOrganizationalUnitCommand command)
    {
      // Switches the session to another organizational unit and returns a fresh LoginResult.
      var task = _httpSender.PostAsync<Response<LoginResult>>(command, "security", "authentication", "loginToOrganizationalUnit");
      task.ConfigureAwait(false);
      return task;
    }

    /// <summary>
    /// Handles switching the operational context of a user to a new organizational unit.
    /// </summary>
    /// <param name="command">Record containing data for logging into an organizational unit</param>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:DoNotValidateArgumentsOfPublicMethods", Justification = "Validation is done by JSON")]
    public Response<LoginResult> LoginToOrganizationalUnit(LoginToOrganizationalUnitCommand command)
    {
      try
      {
        // Shares the loginToOrganizationalUnit route with the async version.
        return _httpSender.Post<Response<LoginResult>>(command, "security", "authentication", "loginToOrganizationalUnit");
      }
      catch (Exception e)
      {
        _log.Warn(e.ToString());
        throw;
      }
    }
    /// <summary>
    /// Authenticates Qualara token and returns the user, session or an error
    /// </summary>
    /// <param name="command">Record containing data for Qualara token authentication</param>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:DoNotValidateArgumentsOfPublicMethods", Justification = "Validation is done by JSON")]
    public Task<Response<QualaraTokenLoginResult>> LoginWithQualaraTokenAsync(LoginWithQualaraTokenCommand command)
    {
      // The Qualara-token login returns its own result type, QualaraTokenLoginResult, not
      // LoginResult.
      var task = _httpSender.PostAsync<Response<QualaraTokenLoginResult>>(command, "security", "authentication", "loginWithQualaraToken");
      task.ConfigureAwait(false);
      return task;
    }

    /// <summary>
    /// Authenticates Qualara token and returns the user, session or an error
    /// </summary>
    /// <param name="command">Record containing data for Qualara token authentication</param>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:DoNotValidateArgumentsOfPublicMethods", Justification = "Validation is done by JSON")]
    public Response<QualaraTokenLoginResult> LoginWithQualaraToken(LoginWithQualaraTokenCommand command)
    {
      try
      {
        // Shares the loginWithQualaraToken route with the async version.
        return _httpSender.Post<Response<QualaraTokenLoginResult>>(command, "security", "authentication", "loginWithQualaraToken");
      }
      catch (Exception e)
      {
        _log.Warn(e.ToString());
        throw;
      }
    }
    /// <summary>
    /// Userz re-login using refresh token
    /// Authorization: UserId (refreshToken user element)
    /// </summary>

    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:DoNotValidateArgumentsOfPublicMethods", Justification = "Validation is done by JSON")]
    public Task<Response<RefreshTokenLoginResult>> LoginWithRefreshTokenAsync(LoginWithRefreshTokenCommand command)
    {
      // The refresh-token login returns RefreshTokenLoginResult, which differs from the
      // user-tokens result of generateUserTokens.
      var task = _httpSender.PostAsync<Response<RefreshTokenLoginResult>>(command, "security", "authentication", "loginWithRefreshToken");
      task.ConfigureAwait(false);
      return task;
    }

    /// <summary>
    /// Userz re-login using refresh token
    /// Authorization: UserId (refreshToken user element)
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:DoNotValidateArgumentsOfPublicMethods", Justification = "Validation is done by JSON")]
    public Response<RefreshTokenLoginResult> LoginWithRefreshToken(LoginWithRefreshTokenCommand command)
    {
      try
      {
        // Shares the loginWithRefreshToken route with the async version.
        return _httpSender.Post<Response<RefreshTokenLoginResult>>(command, "security", "authentication", "loginWithRefreshToken");
      }
      catch (Exception e)
      {
        _log.Warn(e.ToString());
        throw;
      }
    }
    /// <summary>
    /// Authenticates the user and returns the user, web token or an error
    /// </summary>
    /// <param name="command">Record containing data for authentication</param>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:DoNotValidateArgumentsOfPublicMethods", Justification = "Validation is done by JSON")]
    public Task<Response<SeldatixLoginResult>> LoginWithSeldatixCredentialsAsync(LoginWithSeldatixCredentialsCommand command)
    {
      // The Seldatix login returns SeldatixLoginResult, which carries a web token rather than a
      // session.
      var task = _httpSender.PostAsync<Response<SeldatixLoginResult>>(command, "security", "authentication", "loginWithSeldatixCredentials");
      task.ConfigureAwait(false);
      return task;
    }

    /// <summary>
    /// Authenticates the user and returns the user, web token or an error
    /// </summary>
    /// <param name="command">Record containing data for authentication</param>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:DoNotValidateArgumentsOfPublicMethods", Justification = "Validation is done by JSON")]
    public Response<SeldatixLoginResult> LoginWithSeldatixCredentials(LoginWithSeldatixCredentialsCommand command)
    {
      try
      {
        // Shares the loginWithSeldatixCredentials route with the async version.
        return _httpSender.Post<Response<SeldatixLoginResult>>(command, "security", "authentication", "loginWithSeldatixCredentials");
      }
      catch (Exception e)
      {
        _log.Warn(e.ToString());
        throw;
      }
    }
    /// <summary>
    /// Terminates current user session
    /// Authorization: Any user
    /// </summary>
    /// <param name="command">Command</param>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:DoNotValidateArgumentsOfPublicMethods", Justification = "Validation is done by JSON")]
    public Task<Response<Unit>> LogoutAsync(LogoutCommand command)
    {
      // Ends only the current session; logoutUser below ends them all.
      var task = _httpSender.PostAsync<Response<Unit>>(command, "security", "authentication", "logout");
      task.ConfigureAwait(false);
      return task;
    }

    /// <summary>
    /// Terminates current user session
    /// Authorization: Any user
    /// </summary>
    /// <param name="command">Command</param>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:DoNotValidateArgumentsOfPublicMethods", Justification = "Validation is done by JSON")]
    public Response<Unit> Logout(LogoutCommand command)
    {
      try
      {
        // Shares the logout route with the async version.
        return _httpSender.Post<Response<Unit>>(command, "security", "authentication", "logout");
      }
      catch (Exception e)
      {
        _log.Warn(e.ToString());
        throw;
      }
    }
    /// <summary>
    /// This operation is intended for Template Users only.
    /// It handles the logging out of that user from the template, back into the organizational unit in which they first logged into the template.
    /// Authorization: None
    /// Required previously executed other commands: LoginIntoTemplate
    /// </summary>
    /// <param name="command">Record containing the session token for the the current user who is logged into the template and the command to log out of the template(doesn’t contain any template user info)</param>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:DoNotValidateArgumentsOfPublicMethods", Justification = "Validation is done by JSON")]
    public Task<Response<LogOutOfTemplateResult>> LogOutOfTemplateAsync(LogOutOfTemplateCommand command)
    {
      // Valid only after LoginIntoTemplate; returns the user to the unit where the template login
      // began.
      var task = _httpSender.PostAsync<Response<LogOutOfTemplateResult>>(command, "security", "authentication", "logOutOfTemplate");
      task.ConfigureAwait(false);
      return task;
    }

    /// <summary>
    /// This operation is intended for Template Users only.
    /// It handles the logging out of that user from the template, back into the organizational unit in which they first logged into the template.
    /// Authorization: None
    /// Required previously executed other commands: LoginIntoTemplate
    /// </summary>
    /// <param name="command">Record containing the session token for the the current user who is logged into the template and the command to log out of the template(doesn’t contain any template user info)</param>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:DoNotValidateArgumentsOfPublicMethods", Justification = "Validation is done by JSON")]
    public Response<LogOutOfTemplateResult> LogOutOfTemplate(LogOutOfTemplateCommand command)
    {
      try
      {
        // Shares the logOutOfTemplate route with the async version.
        return _httpSender.Post<Response<LogOutOfTemplateResult>>(command, "security", "authentication", "logOutOfTemplate");
      }
      catch (Exception e)
      {
        _log.Warn(e.ToString());
        throw;
      }
    }
    /// <summary>
    /// Terminates all user sessions
    /// Authorization: Any user
    /// </summary>
    /// <param name="command">Command</param>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:DoNotValidateArgumentsOfPublicMethods", Justification = "Validation is done by JSON")]
    public Task<Response<Unit>> LogoutUserAsync(LogoutUserCommand command)
    {
      // Ends every session of the user, not just the calling one.
      var task = _httpSender.PostAsync<Response<Unit>>(command, "security", "authentication", "logoutUser");
      task.ConfigureAwait(false);
      return task;
    }

    /// <summary>
    /// Terminates all user sessions
    /// Authorization: Any user
    /// </summary>
    /// <param name="command">Command</param>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:DoNotValidateArgumentsOfPublicMethods", Justification = "Validation is done by JSON")]
    public Response<Unit> LogoutUser(LogoutUserCommand command)
    {
      try
      {
        // Shares the logoutUser route with the async version.
        return _httpSender.Post<Response<Unit>>(command, "security", "authentication", "logoutUser");
      }
      catch (Exception e)
      {
        _log.Warn(e.ToString());
        throw;
      }
    }

    /// <summary>
    /// Authenticates the user for to be able to do operations on the behalf of other user
    /// </summary>
    /// <param name="command">Record containing data for authentication</param>
    /// <returns> An unique session token.
    /// </returns>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:DoNotValidateArgumentsOfPublicMethods", Justification = "Validation is done by JSON")]
    public Task<Response<LoginResult>> SwitchUserOnBehalfAsync(SwitchUserOnBehalf command)
    {
      // Posts to switchUserOnBehalf, separate from the loginOnBehalf route although both return
      // LoginResult.
      var task = _httpSender.PostAsync<Response<LoginResult>>(command, "security", "authentication", "switchUserOnBehalf");
      task.ConfigureAwait(false);
      return task;
    }

    /// <summary>
    /// Authenticates the user for to be able to do operations on the behalf of other user
    /// </summary>
    /// <param name="command">Record containing data for authentication</param>
    /// <returns> An unique session token.
    /// </returns>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:DoNotValidateArgumentsOfPublicMethods", Justification = "Validation is done by JSON")]
    public Response<LoginResult> SwitchUserOnBehalf(SwitchUserOnBehalf command)
    {
      try
      {
        // Shares the switchUserOnBehalf route with the async version.
        return _httpSender.Post<Response<LoginResult>>(command, "security", "authentication", "switchUserOnBehalf");
      }
      catch (Exception e)
      {
        _log.Warn(e.ToString());
        throw;
      }
    }
  }
}
