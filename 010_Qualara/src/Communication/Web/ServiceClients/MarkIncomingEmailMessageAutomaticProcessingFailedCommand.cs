/*
 * Command that marks a message's automatic processing as failed, with an optional log message.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Communication.Web.ServiceClients;

public class MarkIncomingEmailMessageAutomaticProcessingFailedCommand : ICommand
{
    public Optional<string> LogMessage { get; set; }

    public required int MessageId { get; set; }
}
