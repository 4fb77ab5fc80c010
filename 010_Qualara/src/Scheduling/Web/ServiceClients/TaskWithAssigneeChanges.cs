/*
 * Assignee edits for a whole task, listing the assignees to add and to remove for one task id,
 * like TaskOccurrenceWithAssigneeChanges does for one occurrence.
 */
using System.Diagnostics;

namespace Qualara.Scheduling.Web.ServiceClients;

[DebuggerDisplay(
    $"{nameof(TaskWithAssigneeChanges)}: TId: [{{{nameof(TaskId)}}}] - RA.Count: [{{{nameof(RemoveAssignees)}.{nameof(List<TaskAssigneeReference>.Count)}}}] - AA.Count: [{{{nameof(AddAssignees)}.{nameof(List<TaskAssigneeReference>.Count)}}}]")]
public class TaskWithAssigneeChanges
{
    /// <summary>
    /// No constructor fills these lists, so they stay null until set.
    /// </summary>
    public IReadOnlyList<TaskAssigneeReference> AddAssignees { get; set; }
    public IReadOnlyList<TaskAssigneeReference> RemoveAssignees { get; set; }
    public int TaskId { get; set; }
}
