/*
 * Sends one email described by a MessageInfo. The result gives a kind, an error string and the id
 * of the created communication entity.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Communication.Web.ServiceClients
{
    public class SendEmailMessageCommand : ICommandWithResult<SendEmailResult>
    {
        public required MessageInfo Message { get; set; }
    }

    public class SendEmailResult
    {
        public int CommunicationEntityId { get; set; }
        public string Error { get; set; }
        public SendEmailKind Kind { get; set; }
    }
}
