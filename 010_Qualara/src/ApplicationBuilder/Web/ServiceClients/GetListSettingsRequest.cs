/*
 * Request for one list settings entry, identified by both the required Kind and the required
 * ListSettingsId.
 */
#nullable enable
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class GetListSettingsRequest : IRequest
    {
        public required ListSettingsKind Kind { get; set; }

        public required int ListSettingsId { get; set; }
    }
}
