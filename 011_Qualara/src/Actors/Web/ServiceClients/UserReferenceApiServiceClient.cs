/*
 * Offers two remote user-reference operations for the actors service: an existence check that
 * returns a boolean and a display-name update. Each comes as an Async method that hands back the
 * sender's task and a blocking method that posts the same payload to the same
 * "actors"/"userReference" route. The blocking forms log any exception as a warning and rethrow it
 * unchanged. Service returns this, making the instance its own async client.
 */
using Qualara.Core.Contract;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.WebClient;
using System.Threading.Tasks;
using Qualara.Core.Contract.Logging;

namespace Qualara.Actors.Web.ServiceClients
{
    internal class UserReferenceApiServiceClient :
        WebClient<IUserReferenceApiServiceAsyncClient>,
        IUserReferenceApiServiceAsyncClient,
        IUserReferenceApiServiceClient
    {
        public UserReferenceApiServiceClient(WebClientConfiguration config,
            ILog<UserReferenceApiServiceClient> log, IHttpSender httpSender)
        : base(config, log, httpSender)
        {
            // no-op: base handles config, logging and http sender
        }

        public override IUserReferenceApiServiceAsyncClient Service
        {
            get { return this; }
        }

        /// <summary>
        /// The answer is wrapped, so callers read the boolean from the Response rather than getting
        /// a bare bool.
        /// </summary>
        public Task<Response<bool>> IsUserReferenceExistAsync(IsUserReferenceExistRequest request)
        {
            var task = _httpSender.PostAsync<Response<bool>>(request, "actors", "userReference", "isUserReferenceExist");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<bool> IsUserReferenceExist(IsUserReferenceExistRequest request)
        {
            try
            {
                return _httpSender.Post<Response<bool>>(request, "actors", "userReference", "isUserReferenceExist");
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        public Task<Response<Unit>> UpdateDisplayNameAsync(UpdateDisplayNameCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(
                command,
                "actors", "userReference", "updateDisplayName");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<Unit> UpdateDisplayName(UpdateDisplayNameCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(
                    command,
                    "actors", "userReference", "updateDisplayName");
            }
            catch (System.Exception e)
            {
                // As in the other methods, the warning carries e.ToString(), so both the message
                // and the stack trace reach the log before throw; rethrows the exception.
                _log.Warn(e.ToString());
                throw;
            }
        }
    }
}
