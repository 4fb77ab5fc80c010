/*
 * Command with a single required LabelDraftId, which the object initializer must set. Both of its
 * result interfaces name Unit as the result type.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class ClearLabelDraftCommand : Qualara.Core.Contract.Api.Batching.ICommandWithResult<Qualara.Core.Contract.Api.Response.Result.Unit>, Qualara.Core.Contract.Api.Commands.ICommand, Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel, Qualara.Core.Contract.Api.Batching.IReturnResultContract<Qualara.Core.Contract.Api.Response.Result.Unit>
{
    public required int LabelDraftId { get; set; }
}
