/*
 * Sets the system note of the incoming email message with the given id. Both fields are required.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Localization;

namespace Qualara.Communication.Web.ServiceClients
{
    public class SetIncomingEmailMessageSystemNoteCommand : ICommand
    {
        public required int MessageId { get; set; }

        public required string SystemNote { get; set; }
    }
}
