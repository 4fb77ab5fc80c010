/*
 * Asks for the menu layouts of the service named by the required ServiceName.
 */
#nullable enable
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class GetMenuLayoutsRequest : IRequest
    {
        public required string ServiceName { get; set; }
    }
}
