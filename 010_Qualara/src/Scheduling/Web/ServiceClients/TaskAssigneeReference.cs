/*
 * Identifies one assignee of a task by user id and assignee type id, and shows both in the
 * debugger view.
 */
using System.Diagnostics;

namespace Qualara.Scheduling.Web.ServiceClients;

[DebuggerDisplay($"{nameof(TaskAssigneeReference)}: UId: [{{{nameof(UserId)}}}] - ATId: [{{{nameof(AssigneeTypeId)}}}] - NA: [{{NotifyAssignee}}]")]
public class TaskAssigneeReference
{
    public int AssigneeTypeId { get; set; }
    public int UserId { get; set; }
}
