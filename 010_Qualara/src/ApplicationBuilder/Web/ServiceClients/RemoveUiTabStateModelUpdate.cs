/*
 * Model update on a UiTabContainerState that removes the tab state with the required TabStateId.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class RemoveUiTabStateModelUpdate : IModelUpdateContract<UiTabContainerState>
    {
        public required int TabStateId { get; set; }
    }
}
