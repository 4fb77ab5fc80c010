/*
 * Command naming, by required id, the incoming email inbox to delete.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Communication.Web.ServiceClients;

public class DeleteIncomingEmailInboxCommand : ICommand
{
	public required int InboxId { get; set; }
}
