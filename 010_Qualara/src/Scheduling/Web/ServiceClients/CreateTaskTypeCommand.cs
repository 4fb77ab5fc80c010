/*
 * Creates a task type from a display name and system name and returns an int.
 * ChangeTaskTypeModelUpdate, ChangeTaskTypeAssigneeSettingModelUpdate and DeleteUiFieldModelUpdate
 * all fit its ModelUpdates list.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Scheduling.Web.ServiceClients;

public class CreateTaskTypeCommand : ICommandWithResult<int>
{
    public CreateTaskTypeCommand()
    {
        ModelUpdates = [];
    }

    public required string DisplayName { get; set; }

    public List<IModelUpdateContract<TaskTypeEntity>> ModelUpdates { get; set; }

    public required string SystemName { get; set; }
}
