/*
 * Clones a task under a new type and title and returns a TaskReference. TaskPropertiesToClone
 * selects what is copied, and further calendar task updates go in ModelUpdates.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Scheduling.Web.ServiceClients;

public class CloneTaskCommand : ICommandWithResult<TaskReference>
{
    public CloneTaskCommand()
    {
        // Starting with an empty list lets callers add updates without a null check. The required
        // members must still be set in the initializer.
        ModelUpdates = [];
    }

    public List<IModelUpdateContract<CalendarTaskEntity>> ModelUpdates { get; set; }

    public Optional<int> OrganizationalUnitId { get; set; }

    public required TaskPropertiesToClone PropertiesToClone { get; set; }

    public required int TaskId { get; set; }

    public required int TaskTypeId { get; set; }

    public required string Title { get; set; }
}
