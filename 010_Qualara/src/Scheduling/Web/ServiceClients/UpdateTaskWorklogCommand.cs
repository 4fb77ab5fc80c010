/*
 * Command carrying model updates for the worklog identified by EntityId; the update list starts
 * empty and the result type is Unit.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Scheduling.Web.ServiceClients;

public class UpdateTaskWorklogCommand : ICommandWithResult<Unit>
{
    public UpdateTaskWorklogCommand()
    {
        ModelUpdates = new List<IModelUpdateContract<TaskWorklogEntity>>();
    }
    
    public required int EntityId { get; set; }
    public List<IModelUpdateContract<TaskWorklogEntity>> ModelUpdates { get; set; }
}
