/*
 * Outcome of updating an incoming message, given only as a kind.
 */
using Qualara.Core.Contract.Api.Localization;

namespace Qualara.Communication.Web.ServiceClients
{
    public class UpdateIncomingMessageResult
    {
        public UpdateIncomingMessageResultKind Kind { get; set; }
    }

}
