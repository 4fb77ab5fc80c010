/*
 * Creates a task of a given type and title and returns a TaskReference. Address, recurrence or
 * fieldset updates can be passed in ModelUpdates, which starts empty.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Scheduling.Web.ServiceClients;

public class CreateTaskCommand : ICommandWithResult<TaskReference>
{
    public CreateTaskCommand()
    {
        ModelUpdates = [];
    }

    public List<IModelUpdateContract<CalendarTaskEntity>> ModelUpdates { get; set; }

    public Optional<int> OrganizationalUnitId { get; set; }

    public required int TaskTypeId { get; set; }

    public required string Title { get; set; }
}
