/*
 * Names a task and a task type by id and returns Unit. ChangeTypeOfTaskCommand carries the same
 * two ids but implements ICommand, with no result type.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Scheduling.Web.ServiceClients;

public class ChangeTaskTypeCommand : ICommandWithResult<Unit>
{
    public required int TaskId { get; set; }

    public required int TaskTypeId { get; set; }
}
