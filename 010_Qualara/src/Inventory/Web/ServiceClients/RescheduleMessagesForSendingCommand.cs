/*
 * A command taking a required concrete List of message ids, answered with a
 * RescheduleMessagesForSendingResult.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Batching;

namespace Qualara.Inventory.Web.ServiceClients
{
	public class RescheduleMessagesForSendingCommand : ICommandWithResult<RescheduleMessagesForSendingResult>
	{
		public required System.Collections.Generic.List<int> MessagesIds { get; init; }
	}
}
