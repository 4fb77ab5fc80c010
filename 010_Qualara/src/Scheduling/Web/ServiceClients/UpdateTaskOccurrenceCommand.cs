/*
 * Command changing one task occurrence, named by the required OccurrenceReference, and returning a
 * TaskOccurrenceReference; it also implements IMayDependOnInputCommand for that type. Each value
 * it can change is wrapped in Optional.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Scheduling.Web.ServiceClients;

public class UpdateTaskOccurrenceCommand : ICommandWithResult<TaskOccurrenceReference>, IMayDependOnInputCommand<TaskOccurrenceReference>
{
    public Optional<DateTimeOffset> FromDate { get; set; }
    public Optional<bool> IsAllDay { get; set; }
    public required TaskOccurrenceReference OccurrenceReference { get; set; }
    /// <summary>
    /// Optional of a nullable int, so the wrapped value itself may be null.
    /// </summary>
    public Optional<int?> TaskPriorityId { get; set; }
    public Optional<int?> TaskStateId { get; set; }
    public Optional<DateTimeOffset?> ToDate { get; set; }
}
