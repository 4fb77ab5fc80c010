/*
 * Carries a required entity id and a list of updates for a Limit. The result type is Unit, so the
 * caller learns that the command finished but gets no data.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients;

public class UpdateLimitCommand
    : ICommandWithResult<Unit>,
      ICommand,
      IRequest,
      IPolymorphicModel,
      IReturnResultContract<Unit>
{
    public required int EntityId { get; set; }
    public List<IModelUpdateContract<Limit>> ModelUpdates { get; set; } = new();
}
