/*
 * Command that declares Unit as its result type. Each item carries its own LabelDraftId, so one
 * batch can name more than one draft.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients;

public class AddItemsToLabelDraftCommand : ICommandWithResult<Unit>
{
    public required List<AddItemToLabelDraftModel> Items { get; set; }
}
