/*
 * Sends the actor communication operations to a remote API through an injected HTTP sender, and
 * offers each operation in an async form and a sync form. Both forms post the request or command
 * object with the segments "communication", "actorCommunication" and the operation name, then
 * return the typed Response wrapper as received. The sync forms log any exception at warning level
 * and then rethrow it. The async forms return the sender's task without logging. The Service
 * property returns the instance itself, so the base WebClient's service surface is served by these
 * same methods.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.TextSubstitution;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Communication.Web.ServiceClients
{
    #region ActorCommunicationApiServiceClient

    /// <summary>
    /// Service client (gateway) class to call Communication API
    /// </summary>
    internal class ActorCommunicationApiServiceClient : WebClient<IActorCommunicationApiServiceAsyncClient>, IActorCommunicationApiServiceAsyncClient, IActorCommunicationApiServiceClient
    {
        #region Constructors

        /// <summary>
        /// Does no work of its own; configuration, log and sender all go straight to the base
        /// WebClient constructor.
        /// </summary>
        public ActorCommunicationApiServiceClient(WebClientConfiguration config, ILog<ActorCommunicationApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returning this makes the client its own async service, so there is no second service
        /// object to create or keep in step.
        /// </summary>
        public override IActorCommunicationApiServiceAsyncClient Service => this;

        #endregion

        #region Public Methods

        /// <inheritdoc/>
        public Task<Response<CheckSendMessageToActorRequisitionsResult>> CheckSendMessageToActorRequisitionsAsync(CheckSendMessageToActorRequisitionsRequest request)
        {
            // The segments must match those in CheckSendMessageToActorRequisitions, because both
            // forms reach the same operation. There is no try/catch here, so a failure is not
            // logged and reaches the caller through the call or the task.
            var task = _httpSender.PostAsync<Response<CheckSendMessageToActorRequisitionsResult>>(request, "communication", "actorCommunication", "checkSendMessageToActorRequisitions");
            task.ConfigureAwait(false);
            return task;
        }

        /// <inheritdoc/>
        public Response<CheckSendMessageToActorRequisitionsResult> CheckSendMessageToActorRequisitions(CheckSendMessageToActorRequisitionsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<CheckSendMessageToActorRequisitionsResult>>(request, "communication", "actorCommunication", "checkSendMessageToActorRequisitions");
            }
            catch (Exception e)
            {
                // The log call's return value is discarded; the full exception text, including the
                // stack trace, is written before the rethrow.
                _ = _log.Warn(e.ToString());
                // A bare throw keeps the original exception and its stack trace, so callers see
                // the sender's failure rather than a wrapped one.
                throw;
            }
        }

        /// <inheritdoc/>
        public Task<Response<IReadOnlyList<Placeholder>>> GetActorMessagePlaceholdersAsync(GetActorMessagePlaceholdersRequest request)
        {
            var task = _httpSender.PostAsync<Response<IReadOnlyList<Placeholder>>>(request, "communication", "actorCommunication", "getActorMessagePlaceholders");
            task.ConfigureAwait(false);
            return task;
        }

        /// <inheritdoc/>
        public Response<IReadOnlyList<Placeholder>> GetActorMessagePlaceholders(GetActorMessagePlaceholdersRequest request)
        {
            try
            {
                // The placeholders arrive as a read-only list inside the Response, so callers
                // cannot change them through this type.
                return _httpSender.Post<Response<IReadOnlyList<Placeholder>>>(request, "communication", "actorCommunication", "getActorMessagePlaceholders");
            }
            catch (Exception e)
            {
                _ = _log.Warn(e.ToString());
                throw;
            }
        }

        /// <inheritdoc/>
        public Task<Response<Core.Contract.Api.Response.Result.GetListResult<SendMessageToActorFailure>>> GetSendMessageToActorFailuresAsync(GetSendMessageToActorFailuresRequest request)
        {
            var task = _httpSender.PostAsync<Response<Core.Contract.Api.Response.Result.GetListResult<SendMessageToActorFailure>>>(request, "communication", "actorCommunication", "getSendMessageToActorFailures");
            task.ConfigureAwait(false);
            return task;
        }

        /// <inheritdoc/>
        public Response<Core.Contract.Api.Response.Result.GetListResult<SendMessageToActorFailure>> GetSendMessageToActorFailures(GetSendMessageToActorFailuresRequest request)
        {
            try
            {
                return _httpSender.Post<Response<Core.Contract.Api.Response.Result.GetListResult<SendMessageToActorFailure>>>(request, "communication", "actorCommunication", "getSendMessageToActorFailures");
            }
            catch (Exception e)
            {
                _ = _log.Warn(e.ToString());
                throw;
            }
        }

        /// <inheritdoc/>
        public Task<Response<SendMessageToActorsResult>> SendMessageToActorsAsync(SendMessageToActorsCommand command)
        {
            // A command object rather than a request is posted here, but it goes through the same
            // sender call as the query operations.
            var task = _httpSender.PostAsync<Response<SendMessageToActorsResult>>(command, "communication", "actorCommunication", "sendMessageToActors");
            task.ConfigureAwait(false);
            return task;
        }

        /// <inheritdoc/>
        public Response<SendMessageToActorsResult> SendMessageToActors(SendMessageToActorsCommand command)
        {
            try
            {
                return _httpSender.Post<Response<SendMessageToActorsResult>>(command, "communication", "actorCommunication", "sendMessageToActors");
            }
            catch (Exception e)
            {
                _ = _log.Warn(e.ToString());
                throw;
            }
        }

        #endregion
    }

    #endregion
}
