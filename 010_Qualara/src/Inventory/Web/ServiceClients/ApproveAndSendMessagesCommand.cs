/*
 * Command carrying a required list of message ids; its result reports a result kind.
 */
using Qualara.Core.Contract.Api.Batching;

namespace Qualara.Inventory.Web.ServiceClients;

public class ApproveAndSendMessagesCommand : ICommandWithResult<ApproveAndSendMessagesResult>
{
    public required List<int> MessagesIds { get; set; }
}
