/*
 * Push message payload describing a popup notification for an agent, with a type, a title and a
 * text.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Push;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class AgentPopupNotificationMessagePayload : IPushMessagePayload
    {
        public AgentPopupNotificationType NotificationType { get; set; }
        public string Text { get; set; }
        public string Title { get; set; }
    }
}
