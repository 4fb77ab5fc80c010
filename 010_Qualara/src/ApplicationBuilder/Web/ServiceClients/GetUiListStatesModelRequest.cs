/*
 * Requests the UI list states model for one list, named by the required UiListSystemName.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class GetUiListStatesModelRequest : IRequest
    {
        public required string UiListSystemName { get; set; }
    }
}
