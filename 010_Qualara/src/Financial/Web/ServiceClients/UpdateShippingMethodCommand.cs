/*
 * Updates a shipping method by entity id with a list that defaults to empty. It returns Unit.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients;

public class UpdateShippingMethodCommand
    : ICommandWithResult<Unit>,
      ICommand,
      IRequest,
      IPolymorphicModel,
      IReturnResultContract<Unit>
{
    public required int EntityId { get; set; }
    public List<IModelUpdateContract<ShippingMethod>> ModelUpdates { get; set; } = new();
}
