/*
 * Command carrying model updates, such as UpdateUiFieldModelUpdate, for the task type identified
 * by EntityId; the list starts empty and the result type is Unit.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Scheduling.Web.ServiceClients;

public class UpdateTaskTypeCommand : ICommandWithResult<Unit>
{
    public UpdateTaskTypeCommand()
    {
        ModelUpdates = new List<IModelUpdateContract<TaskTypeEntity>>();
    }
    
    public required int EntityId { get; set; }
    public List<IModelUpdateContract<TaskTypeEntity>> ModelUpdates { get; set; }
}
