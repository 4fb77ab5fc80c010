/*
 * Wraps the AI chat endpoints of a remote API, offering each operation both as an awaitable call
 * and as a blocking call. Both forms hand the command to the inherited HTTP sender. The sender
 * posts it to a route built from "ai", "aiChat" and the operation name, and reads the reply as a
 * typed Response. Only the blocking forms log a failure before passing it on.
 */
using System;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Ai.Web.ServiceClients
{
    internal class AiChatApiServiceClient : WebClient<IAiChatApiServiceAsyncClient>,
        IAiChatApiServiceAsyncClient, IAiChatApiServiceClient
    {
        public AiChatApiServiceClient(WebClientConfiguration config,
            ILog<AiChatApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Service returns this instance, so code that reaches the async interface through the base
        /// type gets the same object, which also implements the blocking interface.
        /// </summary>
        public override IAiChatApiServiceAsyncClient Service => this;

        /// <summary>
        /// Creates an AI chat.
        /// </summary>
        public Task<Response<CreateResult>> CreateAiChatAsync(CreateAiChatCommand command)
        {
            // The task is returned without being awaited here. A failed request therefore surfaces
            // only when the caller awaits it, and nothing is logged on this path.
            var task = _httpSender.PostAsync<Response<CreateResult>>(command, "ai", "aiChat", "createAiChat");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Creates an AI chat.
        /// </summary>
        public Response<CreateResult> CreateAiChat(CreateAiChatCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CreateResult>>(command, "ai", "aiChat", "createAiChat");
            }
            catch (Exception e)
            {
                // The whole exception text, stack trace included, is logged as a warning. The bare
                // throw then rethrows the same exception with its original stack, so callers still
                // see the failure.
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Sends a message in an AI chat.
        /// </summary>
        public Task<Response<SendAiChatMessageResult>> SendAiChatMessageAsync(SendAiChatMessageCommand command)
        {
            var task = _httpSender.PostAsync<Response<SendAiChatMessageResult>>(command, "ai", "aiChat", "sendAiChatMessage");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Sends a message in an AI chat.
        /// </summary>
        public Response<SendAiChatMessageResult> SendAiChatMessage(SendAiChatMessageCommand command)
        {
            try
            {
                return _httpSender.Post<Response<SendAiChatMessageResult>>(command, "ai", "aiChat", "sendAiChatMessage");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
    }
}
