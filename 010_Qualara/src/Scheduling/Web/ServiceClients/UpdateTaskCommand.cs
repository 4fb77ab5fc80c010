/*
 * Command carrying model updates for one calendar task identified by EntityId, with a
 * TaskReference as its result. The update list starts empty, and SkipChangeNotifications is
 * wrapped in Optional.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Scheduling.Web.ServiceClients;

public class UpdateTaskCommand : ICommandWithResult<TaskReference>
{
    public UpdateTaskCommand()
    {
        ModelUpdates = new List<IModelUpdateContract<CalendarTaskEntity>>();
    }
    
    public required int EntityId { get; set; }
    public List<IModelUpdateContract<CalendarTaskEntity>> ModelUpdates { get; set; }
    public Optional<bool> SkipChangeNotifications { get; set; }
}
