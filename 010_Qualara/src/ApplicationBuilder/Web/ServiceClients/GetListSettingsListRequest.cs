/*
 * Asks for the list of list settings of the required ListSettingsKind.
 */
#nullable enable
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class GetListSettingsListRequest : IRequest
    {
        public required ListSettingsKind Kind { get; set; }
    }
}
