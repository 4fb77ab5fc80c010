/*
 * Carries the entity id and the updates for a loyalty program. The result is Unit.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients;

public class UpdateLoyaltyProgramCommand
    : ICommandWithResult<Unit>,
      ICommand,
      IRequest,
      IPolymorphicModel,
      IReturnResultContract<Unit>
{
    public required int EntityId { get; set; }
    public List<IModelUpdateContract<LoyaltyProgram>> ModelUpdates { get; set; } = new();
    /// <summary>
    /// Unlike the other update commands shown, this one also needs an organizational unit id as
    /// well as the entity id.
    /// </summary>
    public required int OrganizationalUnitId { get; set; }
}
