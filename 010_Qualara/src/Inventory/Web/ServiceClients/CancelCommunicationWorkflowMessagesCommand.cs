/*
 * Unit-result command carrying a required list of message ids and returning no payload.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients;

public class CancelCommunicationWorkflowMessagesCommand : ICommandWithResult<Unit>
{
    public required List<int> MessagesIds { get; set; }
}
