/*
 * Asynchronous client for communication workflow messages that extends the synchronous interface,
 * so each of its twelve operations exists in both forms. Commands approve, cancel, complete,
 * recalculate, reschedule, sync or unblock messages. Requests fetch one message, its customer
 * message or a page. Three commands carry Unit and the rest return dedicated result types.
 */
using System.Threading.Tasks;

using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients
{
    public interface ICommunicationWorkflowMessageApiServiceAsyncClient : ICommunicationWorkflowMessageApiServiceClient
    {
        /// <summary>
        /// Approving all enqueued messages and approving given messages both return Unit. Approving
        /// together with sending returns ApproveAndSendMessagesResult instead.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<Unit>> ApproveAllEnqueuedMessagesAsync(ApproveAllEnqueuedMessagesCommand command);

        [MustUseReturnValue]
        Task<Response<ApproveAndSendMessagesResult>> ApproveAndSendMessagesAsync(ApproveAndSendMessagesCommand command);

        [MustUseReturnValue]
        Task<Response<Unit>> ApproveCommunicationWorkflowMessagesAsync(ApproveCommunicationWorkflowMessagesCommand command);

        /// <summary>
        /// Cancelling also carries Unit, so only the Response reports whether it worked.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<Unit>> CancelCommunicationWorkflowMessagesAsync(CancelCommunicationWorkflowMessagesCommand command);

        /// <summary>
        /// Completing a message yields a step-level result type, not a message.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<CompleteCommunicationStepResult>> CompleteCommunicationWorkflowMessageAsync(CompleteCommunicationWorkflowMessageCommand command);

        /// <summary>
        /// Two single-item lookups, one for the customer message and one for the workflow message
        /// itself, each wrapped in GetResult.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<GetResult<CustomerMessage>>> GetCommunicationWorkflowCustomerMessageAsync(GetCommunicationWorkflowCustomerMessageRequest request);

        [MustUseReturnValue]
        Task<Response<GetResult<CommunicationWorkflowMessage>>> GetCommunicationWorkflowMessageAsync(GetCommunicationWorkflowMessageRequest request);

        [MustUseReturnValue]
        Task<Response<CommunicationWorkflowMessagePageResult>> GetCommunicationWorkflowMessagesPageAsync(GetCommunicationWorkflowMessagesPageRequest request);

        /// <summary>
        /// Recalculation works per product instance and reports its own result type.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<RecalculateProductInstanceMessagesResult>> RecalculateProductInstanceMessagesAsync(RecalculateProductInstanceMessagesCommand command);

        /// <summary>
        /// Rescheduling and syncing communication info each return a dedicated result type.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<RescheduleMessagesForSendingResult>> RescheduleMessagesForSendingAsync(RescheduleMessagesForSendingCommand command);

        [MustUseReturnValue]
        Task<Response<SyncWorkflowMessageCommunicationInfoResult>> SyncWorkflowMessageCommunicationInfoAsync(SyncWorkflowMessageCommunicationInfoCommand command);

        /// <summary>
        /// The result comes back as UnblockCommunicationMessageResult rather than Unit, so a caller
        /// has to read it to learn whether unblocking happened.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<UnblockCommunicationMessageResult>> TryUnblockCommunicationWorkflowMessageAsync(TryUnblockCommunicationWorkflowMessageCommand command);
    }
}
