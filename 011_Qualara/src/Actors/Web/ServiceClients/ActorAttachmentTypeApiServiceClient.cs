/*
 * Exposes the actor attachment type operations of a remote API, each as an async method and a
 * blocking method. Both forms post the caller's object to the IHttpSender inherited from
 * WebClient, using the "actors" and "actorAttachmentType" segments and an operation name. The
 * generic argument fixes the reply type the sender reads. Async methods return the sender's task
 * without catching anything. Blocking methods log any exception as a warning and rethrow it
 * unchanged. Besides create, get, list, update and delete, the client offers a system name
 * uniqueness check that returns a boolean response.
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
    /// Serves as both the async and the blocking interface, and passes the async interface to the
    /// WebClient base as its Service type.
    /// </summary>
    internal class ActorAttachmentTypeApiServiceClient : WebClient<IActorAttachmentTypeApiServiceAsyncClient>,
                                                          IActorAttachmentTypeApiServiceAsyncClient,
                                                          IActorAttachmentTypeApiServiceClient
    {
        /// <summary>
        /// The constructor only forwards its arguments, and all calls share the base class's
        /// _httpSender and _log.
        /// </summary>
        public ActorAttachmentTypeApiServiceClient(WebClientConfiguration config, ILog<ActorAttachmentTypeApiServiceClient> log, IHttpSender httpSender)
                : base(config, log, httpSender) { }

        /// <summary>
        /// Returning this makes the client its own async service, so no separate object stands
        /// behind Service.
        /// </summary>
        public override IActorAttachmentTypeApiServiceAsyncClient Service => this;

        public Task<Response<int>> CreateActorAttachmentTypeAsync(CreateActorAttachmentTypeCommand command)
        {
            var responseTask = _httpSender.PostAsync<Response<int>>(command, "actors", "actorAttachmentType", "createActorAttachmentType");
            responseTask.ConfigureAwait(false);
            return responseTask;
        }

        public Response<int> CreateActorAttachmentType(CreateActorAttachmentTypeCommand command)
        {
            try
            {
                return _httpSender.Post<Response<int>>(command, "actors", "actorAttachmentType", "createActorAttachmentType");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Delete replies with Response&lt;DeleteResultCode&gt;, the same shape as attachment
        /// deletion and unlike address type deletion, which replies with Response&lt;Unit&gt;.
        /// </summary>
        public Task<Response<DeleteResultCode>> DeleteActorAttachmentTypeAsync(DeleteActorAttachmentTypeCommand command)
        {
            var responseTask = _httpSender.PostAsync<Response<DeleteResultCode>>(command, "actors", "actorAttachmentType", "deleteActorAttachmentType");
            responseTask.ConfigureAwait(false);
            return responseTask;
        }

        public Response<DeleteResultCode> DeleteActorAttachmentType(DeleteActorAttachmentTypeCommand command)
        {
            try
            {
                return _httpSender.Post<Response<DeleteResultCode>>(command, "actors", "actorAttachmentType", "deleteActorAttachmentType");
            }
            catch (Exception ex)
            {
                // The warning holds the whole exception text, and the bare throw keeps the
                // original stack trace, so callers handle the sender's own exception.
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<GetResult<ActorAttachmentType>>> GetActorAttachmentTypeAsync(GetActorAttachmentTypeRequest request)
        {
            var responseTask = _httpSender.PostAsync<Response<GetResult<ActorAttachmentType>>>(request, "actors", "actorAttachmentType", "getActorAttachmentType");
            responseTask.ConfigureAwait(false);
            return responseTask;
        }

        public Response<GetResult<ActorAttachmentType>> GetActorAttachmentType(GetActorAttachmentTypeRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<ActorAttachmentType>>>(request, "actors", "actorAttachmentType", "getActorAttachmentType");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The list comes back as a ResponseList of ActorAttachmentType items with no int key
        /// around each item, unlike the keyed list in the address type client.
        /// </summary>
        public Task<ResponseList<ActorAttachmentType>> GetActorAttachmentTypesAsync(GetActorAttachmentTypesRequest request)
        {
            var responseTask = _httpSender.PostAsync<ResponseList<ActorAttachmentType>>(request, "actors", "actorAttachmentType", "getActorAttachmentTypes");
            responseTask.ConfigureAwait(false);
            return responseTask;
        }

        public ResponseList<ActorAttachmentType> GetActorAttachmentTypes(GetActorAttachmentTypesRequest request)
        {
            try
            {
                return _httpSender.Post<ResponseList<ActorAttachmentType>>(request, "actors", "actorAttachmentType", "getActorAttachmentTypes");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The uniqueness check is a read that replies with Response&lt;bool&gt;, and the request
        /// type alone carries what is checked; like the other async methods it logs nothing on
        /// failure.
        /// </summary>
        public Task<Response<bool>> IsActorAttachmentTypeSystemNameUniqueAsync(IsActorAttachmentTypeSystemNameUniqueRequest request)
        {
            var responseTask = _httpSender.PostAsync<Response<bool>>(request, "actors", "actorAttachmentType", "isActorAttachmentTypeSystemNameUnique");
            responseTask.ConfigureAwait(false);
            return responseTask;
        }

        public Response<bool> IsActorAttachmentTypeSystemNameUnique(IsActorAttachmentTypeSystemNameUniqueRequest request)
        {
            try
            {
                // The segment "isActorAttachmentTypeSystemNameUnique" must match the async variant
                // exactly, or the two forms would ask different operations.
                return _httpSender.Post<Response<bool>>(request, "actors", "actorAttachmentType", "isActorAttachmentTypeSystemNameUnique");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Update replies with Response&lt;Unit&gt;, so a caller gets no payload beyond what
        /// Response itself holds.
        /// </summary>
        public Task<Response<Unit>> UpdateActorAttachmentTypeAsync(UpdateActorAttachmentTypeCommand command)
        {
            var responseTask = _httpSender.PostAsync<Response<Unit>>(command, "actors", "actorAttachmentType", "updateActorAttachmentType");
            responseTask.ConfigureAwait(false);
            return responseTask;
        }

        public Response<Unit> UpdateActorAttachmentType(UpdateActorAttachmentTypeCommand command)
        {
            try
            {
                // Same segments as UpdateActorAttachmentTypeAsync; change both together when the
                // route changes.
                return _httpSender.Post<Response<Unit>>(command, "actors", "actorAttachmentType", "updateActorAttachmentType");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
