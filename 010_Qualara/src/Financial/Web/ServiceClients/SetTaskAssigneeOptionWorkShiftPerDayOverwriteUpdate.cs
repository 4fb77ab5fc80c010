/*
 * Overrides a task assignee option's work shift for one weekday, with required StartTime and
 * EndTime. DayOfWeek is not required and defaults to Sunday, the enum's zero value, if left unset.
 */
using System;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Time;

namespace Qualara.Financial.Web.ServiceClients;

public class SetTaskAssigneeOptionWorkShiftPerDayOverwriteUpdate : ITaskAssigneeOptionWorkShiftPerDayOverwriteUpdate
{
    public DayOfWeek DayOfWeek { get; set; }
    public required TimeOfDay EndTime { get; set; }
    public required TimeOfDay StartTime { get; set; }
}
