/*
 * Command carrying only the id of the incoming email message to reject.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Localization;

namespace Qualara.Communication.Web.ServiceClients
{
    public class RejectIncomingEmailMessageCommand : ICommand
    {
        public required int IncomingEmailMessageId { get; set; }
    }
}
