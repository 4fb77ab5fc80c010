/*
 * Command naming, by required id, the inbox whose synchronization is enqueued.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Communication.Web.ServiceClients;

public class EnqueueSyncIncomingEmailInboxCommand : ICommand
{
	public required int InboxId { get; set; }
}
