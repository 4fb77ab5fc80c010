/*
 * Wraps the authentication operations of the security web API as typed calls, each offered as a
 * blocking method and a Task-returning one. Every method hands its command to the inherited
 * _httpSender with the route segments "security", "authentication" and an operation name, and
 * gives back the Response envelope the sender deserializes. No state is kept between calls, and
 * the methods can be called in any order. The synchronous methods log any exception as a warning
 * and rethrow it, while the asynchronous methods neither catch nor log.
 */
using System;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System.Threading.Tasks;

namespace Qualara.Security.Web.ServiceClients
{
    /// <summary>
    /// One object serves both the async and the sync client interfaces, so callers may hold it as
    /// either one. The WebClient base supplies the configuration, logger and HTTP sender that every
    /// method here uses.
    /// </summary>
    internal class AuthenticationApiServiceClient :
        WebClient<IAuthenticationApiServiceAsyncClient>,
        IAuthenticationApiServiceAsyncClient,IAuthenticationApiServiceClient
    {
        /// <summary>
        /// Passes the configuration, typed logger and sender to WebClient unchanged and adds no
        /// state of its own.
        /// </summary>
        public AuthenticationApiServiceClient(WebClientConfiguration config, ILog<AuthenticationApiServiceClient> log, IHttpSender httpSender) :
            base(config, log, httpSender)
        {
        }
        /// <summary>
        /// The base class exposes its service through this property, and since this class
        /// implements the async interface itself, it returns itself.
        /// </summary>
        public override IAuthenticationApiServiceAsyncClient Service => this;
        /// <summary>
        /// Returns the sender's task directly, without awaiting it. Because there is no try/catch
        /// here, a failure reaches the caller through the task or from the PostAsync call itself
        /// and is not logged by this class.
        /// </summary>
        public Task<Response<UserTokens>> GenerateUserTokensAsync(GenerateUserTokensCommand command)
        {
            var t = _httpSender.PostAsync<Response<UserTokens>>(command, "security", "authentication", "generateUserTokens");
            t.ConfigureAwait(false);
            return t;
        }
        /// <summary>
        /// Blocks until the sender returns. On any exception it writes e.ToString(), which includes
        /// the type, message and stack trace, as a warning and then rethrows.
        /// </summary>
        public Response<UserTokens> GenerateUserTokens(GenerateUserTokensCommand command)
        {
            try
            {
                return _httpSender.Post<Response<UserTokens>>(command, "security", "authentication", "generateUserTokens");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                // A bare throw rethrows the same exception object with its original stack trace,
                // so callers see the sender's failure and not a new one raised here.
                throw;
            }
        }
        /// <summary>
        /// Posts to the "loginAsPredefinedUser" operation and is read back as the shared
        /// LoginResult.
        /// </summary>
        public Task<Response<LoginResult>> LoginAsPredefinedUserAsync(LoginAsPredefinedUserCommand command)
        {
            var t = _httpSender.PostAsync<Response<LoginResult>>(command, "security", "authentication", "loginAsPredefinedUser");
            t.ConfigureAwait(false);
            return t;
        }
        public Response<LoginResult> LoginAsPredefinedUser(LoginAsPredefinedUserCommand command)
        {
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
        /// For Login the sender receives the command plus the segments "security", "authentication"
        /// and "login". The result type is the LoginResult that most login operations in this class
        /// share.
        /// </summary>
        public Task<Response<LoginResult>> LoginAsync(LoginCommand command)
        {
            var t = _httpSender.PostAsync<Response<LoginResult>>(command, "security", "authentication", "login");
            t.ConfigureAwait(false);
            return t;
        }
        public Response<LoginResult> Login(LoginCommand command)
        {
            try
            {
                return _httpSender.Post<Response<LoginResult>>(command, "security", "authentication", "login");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
        /// <summary>
        /// Uses the same LoginResult as the plain login; only the command type and the operation
        /// name differ.
        /// </summary>
        public Task<Response<LoginResult>> LoginIntoTemplateAsync(LoginIntoTemplateCommand command)
        {
            var t = _httpSender.PostAsync<Response<LoginResult>>(command, "security", "authentication", "loginIntoTemplate");
            t.ConfigureAwait(false);
            return t;
        }
        public Response<LoginResult> LoginIntoTemplate(LoginIntoTemplateCommand command)
        {
            try
            {
                return _httpSender.Post<Response<LoginResult>>(command, "security", "authentication", "loginIntoTemplate");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
        /// <summary>
        /// Uses the shared LoginResult; the on-behalf details travel only inside
        /// LoginOnBehalfCommand.
        /// </summary>
        public Task<Response<LoginResult>> LoginOnBehalfAsync(LoginOnBehalfCommand command)
        {
            var t = _httpSender.PostAsync<Response<LoginResult>>(command, "security", "authentication", "loginOnBehalf");
            t.ConfigureAwait(false);
            return t;
        }
        public Response<LoginResult> LoginOnBehalf(LoginOnBehalfCommand command)
        {
            try
            {
                return _httpSender.Post<Response<LoginResult>>(command, "security", "authentication", "loginOnBehalf");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
        /// <summary>
        /// Uses the shared LoginResult, with the operation name "loginToOrganizationalUnit".
        /// </summary>
        public Task<Response<LoginResult>> LoginToOrganizationalUnitAsync(LoginToOrganizationalUnitCommand command)
        {
            var t = _httpSender.PostAsync<Response<LoginResult>>(command, "security", "authentication", "loginToOrganizationalUnit");
            t.ConfigureAwait(false);
            return t;
        }
        public Response<LoginResult> LoginToOrganizationalUnit(LoginToOrganizationalUnitCommand command)
        {
            try
            {
                return _httpSender.Post<Response<LoginResult>>(command, "security", "authentication", "loginToOrganizationalUnit");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
        /// <summary>
        /// This call returns its own result type, QualaraTokenLoginResult, instead of the shared
        /// LoginResult.
        /// </summary>
        public Task<Response<QualaraTokenLoginResult>> LoginWithQualaraTokenAsync(LoginWithQualaraTokenCommand command)
        {
            var t = _httpSender.PostAsync<Response<QualaraTokenLoginResult>>(command, "security", "authentication", "loginWithQualaraToken");
            t.ConfigureAwait(false);
            return t;
        }
        /// <summary>
        /// Uses the same log-and-rethrow wrapper as the other blocking calls, deserializing into
        /// QualaraTokenLoginResult.
        /// </summary>
        public Response<QualaraTokenLoginResult> LoginWithQualaraToken(LoginWithQualaraTokenCommand command)
        {
            try
            {
                return _httpSender.Post<Response<QualaraTokenLoginResult>>(command, "security", "authentication", "loginWithQualaraToken");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
        /// <summary>
        /// Like the Qualara-token login, it reads back its own result type,
        /// RefreshTokenLoginResult, instead of LoginResult.
        /// </summary>
        public Task<Response<RefreshTokenLoginResult>> LoginWithRefreshTokenAsync(LoginWithRefreshTokenCommand command)
        {
            var t = _httpSender.PostAsync<Response<RefreshTokenLoginResult>>(command, "security", "authentication", "loginWithRefreshToken");
            t.ConfigureAwait(false);
            return t;
        }
        public Response<RefreshTokenLoginResult> LoginWithRefreshToken(LoginWithRefreshTokenCommand command)
        {
            try
            {
                return _httpSender.Post<Response<RefreshTokenLoginResult>>(command, "security", "authentication", "loginWithRefreshToken");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
        /// <summary>
        /// Its result, SeldatixLoginResult, is specific to this route.
        /// </summary>
        public Task<Response<SeldatixLoginResult>> LoginWithSeldatixCredentialsAsync(LoginWithSeldatixCredentialsCommand command)
        {
            var t = _httpSender.PostAsync<Response<SeldatixLoginResult>>(command, "security", "authentication", "loginWithSeldatixCredentials");
            t.ConfigureAwait(false);
            return t;
        }
        /// <summary>
        /// Blocking form of the call above, deserializing into SeldatixLoginResult.
        /// </summary>
        public Response<SeldatixLoginResult> LoginWithSeldatixCredentials(LoginWithSeldatixCredentialsCommand command)
        {
            try
            {
                return _httpSender.Post<Response<SeldatixLoginResult>>(command, "security", "authentication", "loginWithSeldatixCredentials");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
        /// <summary>
        /// Unit means the envelope carries no payload, so the caller learns only what Response
        /// itself reports.
        /// </summary>
        public Task<Response<Unit>> LogoutAsync(LogoutCommand command)
        {
            var t = _httpSender.PostAsync<Response<Unit>>(command, "security", "authentication", "logout");
            t.ConfigureAwait(false);
            return t;
        }
        public Response<Unit> Logout(LogoutCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "security", "authentication", "logout");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
        /// <summary>
        /// Unlike the two logout routes, which return Unit, leaving a template returns its own
        /// LogOutOfTemplateResult.
        /// </summary>
        public Task<Response<LogOutOfTemplateResult>> LogOutOfTemplateAsync(LogOutOfTemplateCommand command)
        {
            var t = _httpSender.PostAsync<Response<LogOutOfTemplateResult>>(command, "security", "authentication", "logOutOfTemplate");
            t.ConfigureAwait(false);
            return t;
        }
        public Response<LogOutOfTemplateResult> LogOutOfTemplate(LogOutOfTemplateCommand command)
        {
            try
            {
                return _httpSender.Post<Response<LogOutOfTemplateResult>>(command, "security", "authentication", "logOutOfTemplate");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
        /// <summary>
        /// A separate route from "logout" that takes a LogoutUserCommand. Both return an empty Unit
        /// payload.
        /// </summary>
        public Task<Response<Unit>> LogoutUserAsync(LogoutUserCommand command)
        {
            var t = _httpSender.PostAsync<Response<Unit>>(command, "security", "authentication", "logoutUser");
            t.ConfigureAwait(false);
            return t;
        }
        public Response<Unit> LogoutUser(LogoutUserCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "security", "authentication", "logoutUser");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
        /// <summary>
        /// The parameter type is named SwitchUserOnBehalf rather than ending in Command, and the
        /// result is the shared LoginResult.
        /// </summary>
        public Task<Response<LoginResult>> SwitchUserOnBehalfAsync(SwitchUserOnBehalf command)
        {
            var t = _httpSender.PostAsync<Response<LoginResult>>(command, "security", "authentication", "switchUserOnBehalf");
            t.ConfigureAwait(false);
            return t;
        }
        /// <summary>
        /// Blocking form; the failure handling matches every other synchronous method in this
        /// class.
        /// </summary>
        public Response<LoginResult> SwitchUserOnBehalf(SwitchUserOnBehalf command)
        {
            try
            {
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
