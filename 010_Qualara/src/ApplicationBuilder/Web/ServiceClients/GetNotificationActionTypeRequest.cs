/*
 * Request for one notification action type by its required numeric Id.
 */
#nullable enable
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class GetNotificationActionTypeRequest : IRequest
    {
        public required int Id { get; set; }
    }
}
