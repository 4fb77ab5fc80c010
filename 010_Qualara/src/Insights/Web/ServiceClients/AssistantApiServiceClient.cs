/*
 * Client for the assistant operations of the insights service. Each operation comes as a pair of
 * methods, and both post the command or request through the inherited HTTP sender with the
 * segments "insights", "assistant" and the operation name, expecting a typed Response. The async
 * method hands back the sender's task as is, so errors reach the caller through it without being
 * logged here. The sync method calls Post, logs any exception as a warning and rethrows it. The
 * class implements the async interface T itself and declares no fields of its own.
 */
using Qualara.Core.Contract.WebClient;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Query;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Insights.Web.Api;
using System.Net;
using static System.Net.Mime.MediaTypeNames;

namespace Qualara.Insights.Web.ServiceClients
{
    using T = IAssistantApiServiceAsyncClient;

    /// <summary>
    /// T is the async client interface; implementing it here lets Service return this instead of a
    /// separate object.
    /// </summary>
    internal class AssistantApiServiceClient : WebClient<T>, T, IAssistantApiServiceClient
    {
        // Constructors

        public AssistantApiServiceClient(WebClientConfiguration config, ILog<AssistantApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }

        // Properties

        public override T Service { get { return this; } }

        // Methods

        public Task<Response<ApproveAssistantProposalResult>> ApproveAssistantProposalAsync(ApproveAssistantProposalCommand command)
        {
            // The task is returned without awaiting, so completion and faults belong to the
            // caller.
            var task = _httpSender.PostAsync<Response<ApproveAssistantProposalResult>>(command, "insights", "assistant", "approveAssistantProposal");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<ApproveAssistantProposalResult> ApproveAssistantProposal(ApproveAssistantProposalCommand command)
        {
            try
            {
                // Uses the same three segments as ApproveAssistantProposalAsync.
                return _httpSender.Post<Response<ApproveAssistantProposalResult>>(command, "insights", "assistant", "approveAssistantProposal");
            }
            catch (Exception ex)
            {
                // ex.ToString() puts type, message and stack trace into the warning.
                _log.Warn(ex.ToString());
                // A bare throw keeps the original stack trace for the caller.
                throw;
            }
        }

        /// <summary>
        /// Answers with a Response wrapping CreateResult.
        /// </summary>
        public Task<Response<CreateResult>> CreateAssistantChatAsync(CreateAssistantChatCommand command)
        {
            var task = _httpSender.PostAsync<Response<CreateResult>>(command, "insights", "assistant", "createAssistantChat");
            task.ConfigureAwait(false);
            return task;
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
            // Reads go through PostAsync as well, with the request object as the payload.
            var task = _httpSender.PostAsync<Response<GetResult<AssistantChatStepModel>>>(request, "insights", "assistant", "getAssistantChatStep");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<GetResult<AssistantChatStepModel>> GetAssistantChatStep(GetAssistantChatStepRequest request)
        {
            try
            {
                // Returns a GetResult of AssistantChatStepModel inside Response, as the async
                // variant does.
                return _httpSender.Post<Response<GetResult<AssistantChatStepModel>>>(request, "insights", "assistant", "getAssistantChatStep");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Reject mirrors approve in shape: same service segment, its own operation name and result
        /// type.
        /// </summary>
        public Task<Response<RejectAssistantProposalResult>> RejectAssistantProposalAsync(RejectAssistantProposalCommand command)
        {
            var task = _httpSender.PostAsync<Response<RejectAssistantProposalResult>>(command, "insights", "assistant", "rejectAssistantProposal");
            task.ConfigureAwait(false);
            return task;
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

        public Task<Response<SendAssistantChatMessageResult>> SendAssistantChatMessageAsync(SendAssistantChatMessageCommand command)
        {
            // Nothing in this method retries; a failed send surfaces only through the returned
            // task.
            var task = _httpSender.PostAsync<Response<SendAssistantChatMessageResult>>(command, "insights", "assistant", "sendAssistantChatMessage");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<SendAssistantChatMessageResult> SendAssistantChatMessage(SendAssistantChatMessageCommand command)
        {
            try
            {
                return _httpSender.Post<Response<SendAssistantChatMessageResult>>(command, "insights", "assistant", "sendAssistantChatMessage");
            }
            catch (Exception ex)
            {
                // As in every sync method here, the failure is logged, then passed on, never
                // swallowed.
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
