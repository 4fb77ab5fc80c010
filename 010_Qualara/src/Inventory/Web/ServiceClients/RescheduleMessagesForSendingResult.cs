/*
 * Reports a result kind plus the ids of messages that failed. The constructor starts
 * FailedMessageIds as an empty list, so a result with no failures added still holds an empty list
 * rather than null.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Batching;

namespace Qualara.Inventory.Web.ServiceClients
{
	public class RescheduleMessagesForSendingResult
	{
		public System.Collections.Generic.List<int> FailedMessageIds { get; set; }
		public RescheduleMessageForSendingResultKind ResultKind { get; set; }

		public RescheduleMessagesForSendingResult()
		{
			FailedMessageIds = new System.Collections.Generic.List<int>();
		}
	}
}
