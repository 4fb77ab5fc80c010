/*
 * Looks up one notification action type by its required system name string.
 */
#nullable enable
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class GetNotificationActionTypeBySystemNameRequest : IRequest
    {
        public required string SystemName { get; set; }
    }
}
