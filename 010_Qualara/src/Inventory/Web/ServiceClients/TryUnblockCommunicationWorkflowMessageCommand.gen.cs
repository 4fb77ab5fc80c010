/*
 * Defines a batch command that tries to unblock a communication workflow message by id. It returns
 * a result kind plus a nullable compose-customer-message failure kind.
 */
using Qualara.Core.Contract.Api.Batching;

namespace Qualara.Inventory.Web.ServiceClients
{
	public class TryUnblockCommunicationWorkflowMessageCommand : ICommandWithResult<UnblockCommunicationMessageResult>
	{
		public required int MessageId { get; set; }
	}

	public class UnblockCommunicationMessageResult
	{
		public ComposeCustomerMessageFailureKind? ComposeCustomerMessageFailure { get; set; }

		public UnblockCommunicationMessageResultKind ResultKind { get; set; }
	}
}
