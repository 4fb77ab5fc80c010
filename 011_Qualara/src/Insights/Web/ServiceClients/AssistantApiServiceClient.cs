/*
 * Gives callers a typed HTTP client for the assistant operations of the insights service:
 * approving and rejecting proposals, creating a chat, fetching a chat step and sending a chat
 * message. Each operation has an async method and a sync method. Both post the request object
 * through the shared _httpSender under the same three route strings, naming the response type to
 * deserialize into. Only the sync methods log: they write the full exception text as a warning and
 * then rethrow the exception unchanged.
 */
using System;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.App;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Insights.Web.ServiceClients
{
    /// <summary>
    /// Implements both the async and the sync interface on one object, so the same instance can be
    /// handed out for either contract.
    /// </summary>
    internal class AssistantApiServiceClient
        : WebClient<IAssistantApiServiceAsyncClient>, IAssistantApiServiceAsyncClient, IAssistantApiServiceClient
    {
        /// <summary>
        /// Hands its configuration, typed logger and sender to the base class; the _httpSender and
        /// _log fields used below come from there.
        /// </summary>
        public AssistantApiServiceClient(WebClientConfiguration config, ILog<AssistantApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender) { }

        /// <summary>
        /// Returns the client itself, so code that reaches the service through the base class's
        /// Service property ends up in the async methods below.
        /// </summary>
        public override IAssistantApiServiceAsyncClient Service => this;

        /// <summary>
        /// Returns the sender's task without awaiting it, so failures reach the caller only when it
        /// awaits the task, and they are not logged here.
        /// </summary>
        public Task<Response<ApproveAssistantProposalResult>> ApproveAssistantProposalAsync(ApproveAssistantProposalCommand command)
        {
            var responseTask = _httpSender.PostAsync<Response<ApproveAssistantProposalResult>>(command, "insights", "assistant", "approveAssistantProposal");
            responseTask.ConfigureAwait(false);
            return responseTask;
        }

        /// <summary>
        /// Every call is a POST, reads included; the route strings here must stay identical to the
        /// async twin above, or the two paths would hit different operations.
        /// </summary>
        public Response<ApproveAssistantProposalResult> ApproveAssistantProposal(ApproveAssistantProposalCommand command)
        {
            try
            {
                return _httpSender.Post<Response<ApproveAssistantProposalResult>>(command, "insights", "assistant", "approveAssistantProposal");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                // A bare throw keeps the original stack trace, so callers see the sender's
                // exception rather than one raised here.
                throw;
            }
        }

        public Task<Response<CreateResult>> CreateAssistantChatAsync(CreateAssistantChatCommand command)
        {
            var responseTask = _httpSender.PostAsync<Response<CreateResult>>(command, "insights", "assistant", "createAssistantChat");
            responseTask.ConfigureAwait(false);
            return responseTask;
        }

        public Response<CreateResult> CreateAssistantChat(CreateAssistantChatCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CreateResult>>(command, "insights", "assistant", "createAssistantChat");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<GetResult<AssistantChatStepModel>>> GetAssistantChatStepAsync(GetAssistantChatStepRequest request)
        {
            var responseTask = _httpSender.PostAsync<Response<GetResult<AssistantChatStepModel>>>(request, "insights", "assistant", "getAssistantChatStep");
            responseTask.ConfigureAwait(false);
            return responseTask;
        }

        public Response<GetResult<AssistantChatStepModel>> GetAssistantChatStep(GetAssistantChatStepRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<AssistantChatStepModel>>>(request, "insights", "assistant", "getAssistantChatStep");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<RejectAssistantProposalResult>> RejectAssistantProposalAsync(RejectAssistantProposalCommand command)
        {
            var responseTask = _httpSender.PostAsync<Response<RejectAssistantProposalResult>>(command, "insights", "assistant", "rejectAssistantProposal");
            responseTask.ConfigureAwait(false);
            return responseTask;
        }

        public Response<RejectAssistantProposalResult> RejectAssistantProposal(RejectAssistantProposalCommand command)
        {
            try
            {
                return _httpSender.Post<Response<RejectAssistantProposalResult>>(command, "insights", "assistant", "rejectAssistantProposal");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Sending a message follows the same pattern; only the command type, the result type and
        /// the final route string differ from the other pairs.
        /// </summary>
        public Task<Response<SendAssistantChatMessageResult>> SendAssistantChatMessageAsync(SendAssistantChatMessageCommand command)
        {
            var responseTask = _httpSender.PostAsync<Response<SendAssistantChatMessageResult>>(command, "insights", "assistant", "sendAssistantChatMessage");
            responseTask.ConfigureAwait(false);
            return responseTask;
        }

        public Response<SendAssistantChatMessageResult> SendAssistantChatMessage(SendAssistantChatMessageCommand command)
        {
            try
            {
                return _httpSender.Post<Response<SendAssistantChatMessageResult>>(command, "insights", "assistant", "sendAssistantChatMessage");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
