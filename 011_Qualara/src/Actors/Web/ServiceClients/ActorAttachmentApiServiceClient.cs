/*
 * Exposes the actor attachment operations of a remote API in both async and blocking form. Every
 * method posts its command or request to the inherited IHttpSender under the "actors" and
 * "actorAttachment" segments plus an operation name. The expected reply type goes in the generic
 * argument. The async methods return the sender's task as it is, and the blocking ones log any
 * exception as a warning before rethrowing it unchanged. Besides create, get, update and delete,
 * the client has a paged read that returns a dedicated paged result type instead of a list.
 */
using System;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Actors.Web.ServiceClients
{
    /// <summary>
    /// Implements both client interfaces on one instance and gives its async interface to the
    /// WebClient base as the Service type.
    /// </summary>
    internal class ActorAttachmentApiServiceClient : WebClient<IActorAttachmentApiServiceAsyncClient>,
                                                      IActorAttachmentApiServiceAsyncClient,
                                                      IActorAttachmentApiServiceClient
    {
        public ActorAttachmentApiServiceClient(WebClientConfiguration config, ILog<ActorAttachmentApiServiceClient> log, IHttpSender httpSender)
                : base(config, log, httpSender) { }

        /// <summary>
        /// Service is the instance itself, so the base class and its callers reach these same
        /// methods.
        /// </summary>
        public override IActorAttachmentApiServiceAsyncClient Service => this;

        /// <summary>
        /// Create replies with Response&lt;int&gt;, read by the sender from the
        /// createActorAttachment operation; failures are not logged on this async path.
        /// </summary>
        public Task<Response<int>> CreateActorAttachmentAsync(CreateActorAttachmentCommand command)
        {
            var responseTask = _httpSender.PostAsync<Response<int>>(command, "actors", "actorAttachment", "createActorAttachment");
            responseTask.ConfigureAwait(false);
            return responseTask;
        }

        public Response<int> CreateActorAttachment(CreateActorAttachmentCommand command)
        {
            try
            {
                return _httpSender.Post<Response<int>>(command, "actors", "actorAttachment", "createActorAttachment");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Delete replies with Response&lt;DeleteResultCode&gt;, so callers get a result code
        /// inside the response rather than an empty payload.
        /// </summary>
        public Task<Response<DeleteResultCode>> DeleteActorAttachmentAsync(DeleteActorAttachmentCommand command)
        {
            var responseTask = _httpSender.PostAsync<Response<DeleteResultCode>>(command, "actors", "actorAttachment", "deleteActorAttachment");
            responseTask.ConfigureAwait(false);
            return responseTask;
        }

        public Response<DeleteResultCode> DeleteActorAttachment(DeleteActorAttachmentCommand command)
        {
            try
            {
                // Keep these segments in step with DeleteActorAttachmentAsync; the pair must name
                // the same operation.
                return _httpSender.Post<Response<DeleteResultCode>>(command, "actors", "actorAttachment", "deleteActorAttachment");
            }
            catch (Exception ex)
            {
                // Logging before the bare throw records the full exception text once here, while
                // the caller still receives the original exception and stack trace.
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<GetResult<ActorAttachment>>> GetActorAttachmentAsync(GetActorAttachmentRequest request)
        {
            var responseTask = _httpSender.PostAsync<Response<GetResult<ActorAttachment>>>(request, "actors", "actorAttachment", "getActorAttachment");
            responseTask.ConfigureAwait(false);
            return responseTask;
        }

        public Response<GetResult<ActorAttachment>> GetActorAttachment(GetActorAttachmentRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<ActorAttachment>>>(request, "actors", "actorAttachment", "getActorAttachment");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The page request is posted like any other request, and the reply type
        /// ActorAttachmentPagedResult, not a ResponseList, decides how the sender reads it.
        /// </summary>
        public Task<Response<ActorAttachmentPagedResult>> GetActorAttachmentPageAsync(GetActorAttachmentPageRequest request)
        {
            var responseTask = _httpSender.PostAsync<Response<ActorAttachmentPagedResult>>(request, "actors", "actorAttachment", "getActorAttachmentPage");
            responseTask.ConfigureAwait(false);
            return responseTask;
        }

        public Response<ActorAttachmentPagedResult> GetActorAttachmentPage(GetActorAttachmentPageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<ActorAttachmentPagedResult>>(request, "actors", "actorAttachment", "getActorAttachmentPage");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Update replies with Response&lt;Unit&gt;, unlike delete in this class, which carries a
        /// DeleteResultCode.
        /// </summary>
        public Task<Response<Unit>> UpdateActorAttachmentAsync(UpdateActorAttachmentCommand command)
        {
            var responseTask = _httpSender.PostAsync<Response<Unit>>(command, "actors", "actorAttachment", "updateActorAttachment");
            responseTask.ConfigureAwait(false);
            return responseTask;
        }

        public Response<Unit> UpdateActorAttachment(UpdateActorAttachmentCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "actors", "actorAttachment", "updateActorAttachment");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
