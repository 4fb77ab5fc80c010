/*
 * Requests the tab container states model for the container named by TabContainerSystemName, a
 * required member.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class GetUiTabContainerStatesModelRequest : IRequest
    {
        public required string TabContainerSystemName { get; set; }
    }
}
