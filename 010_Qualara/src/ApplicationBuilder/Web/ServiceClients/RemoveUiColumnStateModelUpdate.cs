/*
 * Model update on a UiListState that removes the column state with the required UiColumnStateId.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class RemoveUiColumnStateModelUpdate : IModelUpdateContract<UiListState>
    {
        public required int UiColumnStateId { get; set; }
    }
}
