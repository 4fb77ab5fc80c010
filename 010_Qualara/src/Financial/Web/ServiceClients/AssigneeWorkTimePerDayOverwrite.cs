/*
 * Holds one weekday's minutes-per-day value for an assignee, giving the assignee both as an object
 * and as AssigneeId, with audit info for creation and update; the debugger shows its Id.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Financial.Web.ServiceClients;

[DebuggerDisplay("AssigneeWorkTimePerDayOverwrite Id={Id}")]
public class AssigneeWorkTimePerDayOverwrite
{
    public TaskAssigneeOption Assignee { get; set; }
    public int AssigneeId { get; set; }
    public ModificationInfo CreatedInfo { get; set; }
    public DayOfWeek DayOfWeek { get; set; }
    public int Id { get; set; }
    public int MinutesPerDay { get; set; }
    public ModificationInfo UpdatedInfo { get; set; }
}
