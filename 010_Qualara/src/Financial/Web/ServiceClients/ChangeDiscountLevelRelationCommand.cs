/*
 * Command with a required entity id, a level id and a flag that enables or disables the relation
 * between them; its result type is Unit.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients;

public class ChangeDiscountLevelRelationCommand : ICommandWithResult<Unit>
{
    public required int EntityId { get; set; }
    public required bool IsEnabled { get; set; }
    public required int LevelId { get; set; }
}
