/*
 * Names a task and its new task type by id, as a command with no result type.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Scheduling.Web.ServiceClients;

public class ChangeTypeOfTaskCommand : ICommand
{
    public required int NewTaskTypeId { get; set; }

    public required int TaskId { get; set; }
}
