/*
 * Targets the SeldatixLoginOption given by EntityId and applies the listed model updates.
 * ModelUpdates starts empty, so callers can add to it without a null check.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Response.Result;
using System.Collections.Generic;

namespace Qualara.Security.Web.ServiceClients;

public class UpdateSeldatixLoginOptionCommand : ICommandWithResult<Unit>
{
    public required int EntityId { get; set; }
    public List<IModelUpdateContract<SeldatixLoginOption>> ModelUpdates { get; set; }

    public UpdateSeldatixLoginOptionCommand()
    {
        ModelUpdates = [];
    }
}
