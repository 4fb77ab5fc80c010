/*
 * Describes assignee edits for one task occurrence: the occurrence to change, the assignees to add
 * and the assignees to remove. The debugger view shows the occurrence's task id and date plus the
 * counts of both lists.
 */
using System.Diagnostics;

namespace Qualara.Scheduling.Web.ServiceClients;

[DebuggerDisplay(
    $"{nameof(TaskOccurrenceWithAssigneeChanges)}: O.TId: [{{{nameof(Occurrence)}.{nameof(Occurrence.TaskId)}}}] - O.OD: [{{{nameof(Occurrence)}.{nameof(Occurrence.OccurrenceDate)}}}] - O.OId [{{{nameof(Occurrence)}.OccurrenceId}}] - RA.Count: [{{{nameof(RemoveAssignees)}.{nameof(List<TaskAssigneeReference>.Count)}}}] - AA.Count: [{{{nameof(AddAssignees)}.{nameof(List<TaskAssigneeReference>.Count)}}}]")]
public class TaskOccurrenceWithAssigneeChanges
{
    /// <summary>
    /// No constructor sets these lists, so both stay null until assigned.
    /// </summary>
    public IReadOnlyList<TaskAssigneeReference> AddAssignees { get; set; }
    public TaskOccurrenceReference Occurrence { get; set; }
    public IReadOnlyList<TaskAssigneeReference> RemoveAssignees { get; set; }
}
