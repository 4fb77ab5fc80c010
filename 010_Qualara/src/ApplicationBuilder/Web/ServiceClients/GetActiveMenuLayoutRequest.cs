/*
 * Request for the active menu layout, taking a required service name.
 */
#nullable enable
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class GetActiveMenuLayoutRequest : IRequest
    {
        public required string ServiceName { get; set; }
    }
}
