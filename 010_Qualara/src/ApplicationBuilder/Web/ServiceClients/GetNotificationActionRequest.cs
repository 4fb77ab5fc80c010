/*
 * Request for one notification action by its required Id.
 */
#nullable enable
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class GetNotificationActionRequest : IRequest
    {
        public required int Id { get; set; }
    }
}
