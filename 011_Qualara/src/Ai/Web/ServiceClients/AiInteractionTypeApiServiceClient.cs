/*
 * Gives callers create, lookup and update operations on AI interaction types over HTTP, each in an
 * awaitable and a blocking form. Every call passes its command or request object to the inherited
 * HTTP sender. The sender posts it to a route made of "ai", "aiInteractionType" and the operation
 * name, and reads the reply into a typed Response. Awaitable forms hand back the sender's task
 * untouched, so errors reach the awaiting caller. Blocking forms log any exception as a warning
 * and then rethrow it. Calls share no state beyond the sender and logger they inherit.
 */
using System;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Ai.Web.ServiceClients
{
    internal class AiInteractionTypeApiServiceClient : WebClient<IAiInteractionTypeApiServiceAsyncClient>,
        IAiInteractionTypeApiServiceAsyncClient, IAiInteractionTypeApiServiceClient
    {
        public AiInteractionTypeApiServiceClient(WebClientConfiguration config,
            ILog<AiInteractionTypeApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Returning this lets the base class expose the same object as the async service
        /// interface.
        /// </summary>
        public override IAiInteractionTypeApiServiceAsyncClient Service => this;

        /// <summary>
        /// Creates a new AI interaction type.
        /// </summary>
        public Task<Response<CreateResult>> CreateAiInteractionTypeAsync(CreateAiInteractionTypeCommand command)
        {
            // CreateResult is the reply type shared with the chat client, so any caller that reads
            // created-item results can handle both.
            var task = _httpSender.PostAsync<Response<CreateResult>>(command, "ai", "aiInteractionType", "createAiInteractionType");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Creates a new AI interaction type.
        /// </summary>
        public Response<CreateResult> CreateAiInteractionType(CreateAiInteractionTypeCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CreateResult>>(command, "ai", "aiInteractionType", "createAiInteractionType");
            }
            catch (Exception e)
            {
                // The warning carries the whole exception text. The bare throw keeps the original
                // stack trace for the caller.
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Gets an AI interaction type from its system name.
        /// </summary>
        public Task<Response<GetResult<AiInteractionType>>> GetAiInteractionTypeBySystemNameAsync(GetAiInteractionTypeBySystemNameRequest request)
        {
            // Although this is a read, it goes through the same POST sender as the commands. The
            // found item comes back wrapped in GetResult inside the Response.
            var task = _httpSender.PostAsync<Response<GetResult<AiInteractionType>>>(request, "ai", "aiInteractionType", "getAiInteractionTypeBySystemName");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Gets an AI interaction type from its system name.
        /// </summary>
        public Response<GetResult<AiInteractionType>> GetAiInteractionTypeBySystemName(GetAiInteractionTypeBySystemNameRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<AiInteractionType>>>(request, "ai", "aiInteractionType", "getAiInteractionTypeBySystemName");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Updates an AI interaction type.
        /// </summary>
        public Task<Response<Unit>> UpdateAiInteractionTypeAsync(UpdateAiInteractionTypeCommand command)
        {
            // Response<Unit> carries no result value, so the caller can only inspect the Response
            // envelope to learn how the update went.
            var task = _httpSender.PostAsync<Response<Unit>>(command, "ai", "aiInteractionType", "updateAiInteractionType");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Updates an AI interaction type.
        /// </summary>
        public Response<Unit> UpdateAiInteractionType(UpdateAiInteractionTypeCommand command)
        {
            try
            {
                // Route segments must match the awaitable form exactly. Otherwise the two forms of
                // one operation would hit different endpoints.
                return _httpSender.Post<Response<Unit>>(command, "ai", "aiInteractionType", "updateAiInteractionType");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
    }
}
