/*
 * Defines a batch command that names a workflow message by id. Its result reports the outcome of
 * syncing the message's communication info as a result code.
 */
using Qualara.Core.Contract.Api.Batching;

namespace Qualara.Inventory.Web.ServiceClients
{
	public class SyncWorkflowMessageCommunicationInfoCommand : ICommandWithResult<SyncWorkflowMessageCommunicationInfoResult>
	{
		public required int WorkflowMessageId { get; set; }
	}

	public class SyncWorkflowMessageCommunicationInfoResult
	{
		public SyncWorkflowMessageCommunicationInfoResultCode ResultCode { get; set; }
	}
}
