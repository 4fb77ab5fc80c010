/*
 * Identifies one occurrence of a task by the task id together with the occurrence date, so one
 * task id can appear with several dates.
 */
using System.Diagnostics;

namespace Qualara.Scheduling.Web.ServiceClients;

[DebuggerDisplay(
    $"{nameof(TaskOccurrenceReference)}: TId: [{{{nameof(TaskId)}}}] - OD: [{{{nameof(OccurrenceDate)}}}] - OId: [{{OccurrenceId}}]")]
public class TaskOccurrenceReference
{
    public DateTimeOffset OccurrenceDate { get; set; }
    public int TaskId { get; set; }
}
