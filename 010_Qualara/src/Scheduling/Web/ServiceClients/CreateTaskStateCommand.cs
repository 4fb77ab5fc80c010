/*
 * Creates a task state from a required state kind and system name and returns a CreateResult.
 * ChangeTaskStateModelUpdate fits its ModelUpdates list, which the constructor starts empty.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Scheduling.Web.ServiceClients;

public class CreateTaskStateCommand : ICommandWithResult<CreateResult>
{
    public CreateTaskStateCommand()
    {
        ModelUpdates = [];
    }

    public List<IModelUpdateContract<TaskStateEntity>> ModelUpdates { get; set; }

    public required TaskStateKind StateKind { get; set; }

    public required string SystemName { get; set; }
}
