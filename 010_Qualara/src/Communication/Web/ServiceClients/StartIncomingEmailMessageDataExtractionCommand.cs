/*
 * Starts data extraction for the incoming email message with the given id.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Communication.Web.ServiceClients
{
    public class StartIncomingEmailMessageDataExtractionCommand : ICommand
    {
        public required int IncomingEmailMessageId { get; set; }
    }
}
