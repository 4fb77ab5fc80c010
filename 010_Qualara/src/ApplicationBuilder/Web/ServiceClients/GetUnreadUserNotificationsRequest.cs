/*
 * Request with no fields; nothing narrows which unread notifications it asks for.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class GetUnreadUserNotificationsRequest : IRequest
    {
    }
}
