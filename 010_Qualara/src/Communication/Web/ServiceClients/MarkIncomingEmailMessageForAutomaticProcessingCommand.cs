/*
 * Command that flags the message with the required MessageId for automatic processing.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Communication.Web.ServiceClients;

public class MarkIncomingEmailMessageForAutomaticProcessingCommand : ICommand
{
    public required int MessageId { get; set; }
}
