/*
 * Request for the default list settings of the required ListSettingsKind.
 */
#nullable enable
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class GetDefaultListSettingsRequest : IRequest
    {
        public required ListSettingsKind Kind { get; set; }
    }
}
