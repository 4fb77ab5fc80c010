/*
 * Command carrying model updates for the task state identified by EntityId; the update list starts
 * empty and the result type is Unit.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Scheduling.Web.ServiceClients;

public class UpdateTaskStateCommand : ICommandWithResult<Unit>
{
    public UpdateTaskStateCommand()
    {
        ModelUpdates = new List<IModelUpdateContract<TaskStateEntity>>();
    }
    
    public required int EntityId { get; set; }
    public List<IModelUpdateContract<TaskStateEntity>> ModelUpdates { get; set; }
}
