/*
 * Forwards login-option operations to a remote service over HTTP. Every public method hands its
 * command or request object to the shared IHttpSender as a POST, addressed by the segments
 * "security", "loginOptions" and an action name, and returns the Response it gets back. Each
 * operation comes in two forms. The async form returns the sender's task directly. The blocking
 * form logs any exception as a warning before rethrowing it. The class implements both the async
 * and the blocking client interfaces, and the Service property hands back this same instance, so
 * one object serves both kinds of caller.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System.Threading.Tasks;

namespace Qualara.Security.Web.ServiceClients
{
    internal class LoginOptionsApiServiceClient : WebClient<ILoginOptionsApiServiceAsyncClient>,
        ILoginOptionsApiServiceAsyncClient,
        ILoginOptionsApiServiceClient
    {
        /// <summary>
        /// Takes no action itself: config, log and sender go straight to the base WebClient. This
        /// class declares no fields, so the _httpSender and _log used by every method below are
        /// inherited from that base.
        /// </summary>
        public LoginOptionsApiServiceClient(
            WebClientConfiguration config,
            ILog<LoginOptionsApiServiceClient> log,
            IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }
    
        /// <summary>
        /// Returns this instance rather than a separate object, so the base type's Service view and
        /// this client are the same object and share one sender.
        /// </summary>
        public override ILoginOptionsApiServiceAsyncClient Service => this;

        /// <summary>
        /// The async form has no try/catch, so any failure reaches the caller through the returned
        /// task or the call itself without a warning being written here. Only the blocking twin
        /// logs.
        /// </summary>
        public Task<Response<int>> CreatePredefinedUserLoginOptionAsync(CreatePredefinedUserLoginOptionCommand command)
        {
            // The action segment must match the blocking twin below exactly, or the two forms
            // would address different endpoints. Change them together.
            var task = _httpSender.PostAsync<Response<int>>(command, "security", "loginOptions", "createPredefinedUserLoginOption");

            task.ConfigureAwait(false);

            return task;
        }
        /// <summary>
        /// The blocking form returns the deserialized Response&lt;int&gt; from the sender as is.
        /// This method adds no checks on the command or the result.
        /// </summary>
        public Response<int> CreatePredefinedUserLoginOption(CreatePredefinedUserLoginOptionCommand command)
        {
            try
            {
                return _httpSender.Post<Response<int>>(command, "security", "loginOptions", "createPredefinedUserLoginOption");
            }
            catch (System.Exception ex)
            {
                // Logging ex.ToString() records the exception type, message and stack trace before
                // the exception leaves this method.
                _log.Warn(ex.ToString());
                // A bare throw rethrows the same exception with its original stack trace, so
                // callers see the sender's failure rather than one raised here.
                throw;
            }
        }

        /// <summary>
        /// Same posting pattern as the predefined-user variant, but it targets the
        /// createSeldatixLoginOption action. The Response&lt;int&gt; result carries the number the
        /// server returns for the created option.
        /// </summary>
        public Task<Response<int>> CreateSeldatixLoginOptionAsync(CreateSeldatixLoginOptionCommand command)
        {
            var task = _httpSender.PostAsync<Response<int>>(command, "security", "loginOptions", "createSeldatixLoginOption");

            task.ConfigureAwait(false);

            return task;
        }
        /// <summary>
        /// Blocking counterpart of the method above. A failure is written to the log at Warn level
        /// once here, then still reaches the caller.
        /// </summary>
        public Response<int> CreateSeldatixLoginOption(CreateSeldatixLoginOptionCommand command)
        {
            try
            {
                return _httpSender.Post<Response<int>>(command, "security", "loginOptions", "createSeldatixLoginOption");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Deletions answer with Response&lt;Unit&gt; rather than a typed value, so nothing comes
        /// back beyond the Response wrapper itself.
        /// </summary>
        public Task<Response<Unit>> DeletePredefinedUserLoginOptionAsync(DeletePredefinedUserLoginOptionCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "security", "loginOptions", "deletePredefinedUserLoginOption");

            task.ConfigureAwait(false);

            return task;
        }
        public Response<Unit> DeletePredefinedUserLoginOption(DeletePredefinedUserLoginOptionCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "security", "loginOptions", "deletePredefinedUserLoginOption");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Follows the same pattern as the predefined-user delete, aimed at the
        /// deleteSeldatixLoginOption action.
        /// </summary>
        public Task<Response<Unit>> DeleteSeldatixLoginOptionAsync(DeleteSeldatixLoginOptionCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "security", "loginOptions", "deleteSeldatixLoginOption");

            task.ConfigureAwait(false);

            return task;
        }
        public Response<Unit> DeleteSeldatixLoginOption(DeleteSeldatixLoginOptionCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "security", "loginOptions", "deleteSeldatixLoginOption");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<Unit>> EnableSupportResetPasswordAsync(EnableSupportResetPasswordCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "security", "loginOptions", "enableSupportResetPassword");

            task.ConfigureAwait(false);

            return task;
        }
        /// <summary>
        /// As in every blocking method here, a caught exception is rethrown. The warning log is a
        /// side record and never replaces error handling by the caller.
        /// </summary>
        public Response<Unit> EnableSupportResetPassword(EnableSupportResetPasswordCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "security", "loginOptions", "enableSupportResetPassword");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Reads are sent as POST too, with the request object as the body, exactly like the
        /// commands. The result is a list of LoginOption wrapped in a Response.
        /// </summary>
        public Task<Response<System.Collections.Generic.IList<LoginOption>>> GetAllLoginOptionsAsync(GetAllLoginOptionsRequest request)
        {
            var task = _httpSender.PostAsync<Response<System.Collections.Generic.IList<LoginOption>>>(request, "security", "loginOptions", "getAllLoginOptions");

            task.ConfigureAwait(false);

            return task;
        }
        /// <summary>
        /// This read returns IList&lt;LoginOption&gt;, while GetLoginOptions below returns
        /// IList&lt;LoginOptionResult&gt;. The two reads carry different element types and are not
        /// interchangeable.
        /// </summary>
        public Response<System.Collections.Generic.IList<LoginOption>> GetAllLoginOptions(GetAllLoginOptionsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<System.Collections.Generic.IList<LoginOption>>>(request, "security", "loginOptions", "getAllLoginOptions");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Returns a single option wrapped in GetResult inside the Response, unlike the list reads
        /// above.
        /// </summary>
        public Task<Response<GetResult<LoginOption>>> GetQualaraLoginOptionAsync(GetQualaraLoginOptionRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetResult<LoginOption>>>(request, "security", "loginOptions", "getQualaraLoginOption");

            task.ConfigureAwait(false);

            return task;
        }
        public Response<GetResult<LoginOption>> GetQualaraLoginOption(GetQualaraLoginOptionRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<LoginOption>>>(request, "security", "loginOptions", "getQualaraLoginOption");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<System.Collections.Generic.IList<LoginOptionResult>>> GetLoginOptionsAsync(GetLoginOptionsRequest request)
        {
            var task = _httpSender.PostAsync<Response<System.Collections.Generic.IList<LoginOptionResult>>>(request, "security", "loginOptions", "getLoginOptions");

            task.ConfigureAwait(false);

            return task;
        }
        public Response<System.Collections.Generic.IList<LoginOptionResult>> GetLoginOptions(GetLoginOptionsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<System.Collections.Generic.IList<LoginOptionResult>>>(request, "security", "loginOptions", "getLoginOptions");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Uses the same single-item GetResult shape as GetQualaraLoginOption, but typed to
        /// PredefinedUserLoginOption.
        /// </summary>
        public Task<Response<GetResult<PredefinedUserLoginOption>>> GetPredefinedUserLoginOptionAsync(GetPredefinedUserLoginOptionRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetResult<PredefinedUserLoginOption>>>(request, "security", "loginOptions", "getPredefinedUserLoginOption");

            task.ConfigureAwait(false);

            return task;
        }
        public Response<GetResult<PredefinedUserLoginOption>> GetPredefinedUserLoginOption(
            GetPredefinedUserLoginOptionRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<PredefinedUserLoginOption>>>(request, "security", "loginOptions", "getPredefinedUserLoginOption");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The Seldatix read differs from the other single reads only in its type and action name.
        /// A mismatch between this action string and the blocking twin's would send the two forms
        /// to different endpoints.
        /// </summary>
        public Task<Response<GetResult<SeldatixLoginOption>>> GetSeldatixLoginOptionAsync(GetSeldatixLoginOptionRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetResult<SeldatixLoginOption>>>(request, "security", "loginOptions", "getSeldatixLoginOption");

            task.ConfigureAwait(false);

            return task;
        }
        public Response<GetResult<SeldatixLoginOption>> GetSeldatixLoginOption(GetSeldatixLoginOptionRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<SeldatixLoginOption>>>(request, "security", "loginOptions", "getSeldatixLoginOption");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Changing which option is the default goes through this single command. This client
        /// neither inspects nor alters the command before posting it.
        /// </summary>
        public Task<Response<Unit>> SetDefaultLoginOptionAsync(SetDefaultLoginOptionCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "security", "loginOptions", "setDefaultLoginOption");

            task.ConfigureAwait(false);

            return task;
        }
        public Response<Unit> SetDefaultLoginOption(SetDefaultLoginOptionCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "security", "loginOptions", "setDefaultLoginOption");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Three update methods follow, one per option kind. Each posts to its own action under
        /// loginOptions and returns Response&lt;Unit&gt;.
        /// </summary>
        public Task<Response<Unit>> UpdateQualaraLoginOptionAsync(UpdateQualaraLoginOptionCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "security", "loginOptions", "updateQualaraLoginOption");

            task.ConfigureAwait(false);

            return task;
        }
        public Response<Unit> UpdateQualaraLoginOption(UpdateQualaraLoginOptionCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "security", "loginOptions", "updateQualaraLoginOption");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<Unit>> UpdatePredefinedUserLoginOptionAsync(UpdatePredefinedUserLoginOptionCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "security", "loginOptions", "updatePredefinedUserLoginOption");

            task.ConfigureAwait(false);

            return task;
        }
        public Response<Unit> UpdatePredefinedUserLoginOption(UpdatePredefinedUserLoginOptionCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "security", "loginOptions", "updatePredefinedUserLoginOption");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<Unit>> UpdateSeldatixLoginOptionAsync(UpdateSeldatixLoginOptionCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "security", "loginOptions", "updateSeldatixLoginOption");

            task.ConfigureAwait(false);

            return task;
        }
        /// <summary>
        /// This is the last blocking method. Like the others, it leaves the caller to handle a
        /// failure after the warning is logged.
        /// </summary>
        public Response<Unit> UpdateSeldatixLoginOption(UpdateSeldatixLoginOptionCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "security", "loginOptions", "updateSeldatixLoginOption");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
    
}
