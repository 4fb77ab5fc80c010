/*
 * Emails the media items listed by id, together with the message details given in Message.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Communication.Web.ServiceClients
{
    public class SendMediaByEmailCommand : ICommand
    {
        public required int[] MediaItemIds { get; set; }

        public required MessageInfo Message { get; set; }
    }
}
