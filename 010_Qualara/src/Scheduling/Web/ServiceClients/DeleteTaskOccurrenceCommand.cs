/*
 * Targets one occurrence of a task by its date and returns Unit. Both members are required.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Scheduling.Web.ServiceClients;

public class DeleteTaskOccurrenceCommand : ICommandWithResult<Unit>
{
    public required DateTimeOffset OccurrenceDate { get; set; }

    public required int TaskId { get; set; }
}
