/*
 * Synchronous client for communication workflow messages with twelve operations. Commands approve,
 * cancel, complete, recalculate, reschedule, sync or unblock messages, and requests fetch a
 * message, its customer message or a page. The approve-all, approve and cancel commands carry
 * Unit, and the other commands return their own result types.
 */
using System.Text.Json;

using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Streams;

namespace Qualara.Inventory.Web.ServiceClients
{
    public interface ICommunicationWorkflowMessageApiServiceClient
    {
        /// <summary>
        /// Approving all enqueued messages returns Unit. Approving together with sending returns a
        /// result type.
        /// </summary>
        [MustUseReturnValue]
        Response<Unit> ApproveAllEnqueuedMessages(ApproveAllEnqueuedMessagesCommand command);

        [MustUseReturnValue]
        Response<ApproveAndSendMessagesResult> ApproveAndSendMessages(ApproveAndSendMessagesCommand command);

        [MustUseReturnValue]
        Response<Unit> ApproveCommunicationWorkflowMessages(ApproveCommunicationWorkflowMessagesCommand command);

        /// <summary>
        /// Cancelling carries Unit, so the Response alone tells whether it worked.
        /// </summary>
        [MustUseReturnValue]
        Response<Unit> CancelCommunicationWorkflowMessages(CancelCommunicationWorkflowMessagesCommand command);

        /// <summary>
        /// Completing returns a step result rather than the message.
        /// </summary>
        [MustUseReturnValue]
        Response<CompleteCommunicationStepResult> CompleteCommunicationWorkflowMessage(CompleteCommunicationWorkflowMessageCommand command);

        /// <summary>
        /// The customer message and the workflow message are fetched separately, each wrapped in
        /// GetResult.
        /// </summary>
        [MustUseReturnValue]
        Response<GetResult<CustomerMessage>> GetCommunicationWorkflowCustomerMessage(GetCommunicationWorkflowCustomerMessageRequest request);

        [MustUseReturnValue]
        Response<GetResult<CommunicationWorkflowMessage>> GetCommunicationWorkflowMessage(GetCommunicationWorkflowMessageRequest request);

        [MustUseReturnValue]
        Response<CommunicationWorkflowMessagePageResult> GetCommunicationWorkflowMessagesPage(GetCommunicationWorkflowMessagesPageRequest request);

        /// <summary>
        /// Recalculation targets product instances and returns its own result.
        /// </summary>
        [MustUseReturnValue]
        Response<RecalculateProductInstanceMessagesResult> RecalculateProductInstanceMessages(RecalculateProductInstanceMessagesCommand command);

        [MustUseReturnValue]
        Response<RescheduleMessagesForSendingResult> RescheduleMessagesForSending(RescheduleMessagesForSendingCommand command);

        [MustUseReturnValue]
        Response<SyncWorkflowMessageCommunicationInfoResult> SyncWorkflowMessageCommunicationInfo(SyncWorkflowMessageCommunicationInfoCommand command);

        /// <summary>
        /// The Try call reports through UnblockCommunicationMessageResult, which must be read to
        /// learn whether the message was unblocked.
        /// </summary>
        [MustUseReturnValue]
        Response<UnblockCommunicationMessageResult> TryUnblockCommunicationWorkflowMessage(TryUnblockCommunicationWorkflowMessageCommand command);
    }
}
