/*
 * Command naming, by its required id, the incoming email message to copy.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Communication.Web.ServiceClients;

public class CopyIncomingEmailMessageCommand : ICommand
{
	public required int SourceMessageId { get; set; }
}
