/*
 * Command that discards an incoming email message by its required id, with an Optional log message
 * and an Optional external entity reference.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Communication.Web.ServiceClients;

public class DiscardIncomingEmailMessageCommand : ICommand
{
	public Optional<IncomingEmailExternalEntityReferenceModel> ExternalEntityReference { get; set; }

	public Optional<string> LogMessage { get; set; }

	public required int MessageId { get; set; }
}
