/*
 * Command carrying an entity id, a level id and an enabled flag, all required, with Unit as its
 * declared result type.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients;

public class ChangeLimitLevelRelationCommand : ICommandWithResult<Unit>
{
    public required int EntityId { get; set; }

    public required bool IsEnabled { get; set; }

    public required int LevelId { get; set; }
}
