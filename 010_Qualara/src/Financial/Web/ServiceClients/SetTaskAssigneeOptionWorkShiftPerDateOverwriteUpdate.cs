/*
 * Overrides a task assignee option's work shift for one calendar Date, with required StartTime and
 * EndTime. Date is not required and stays DateTime.MinValue if left unset.
 */
using System;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Time;

namespace Qualara.Financial.Web.ServiceClients;

public class SetTaskAssigneeOptionWorkShiftPerDateOverwriteUpdate : ITaskAssigneeOptionWorkShiftPerDateOverwriteUpdate
{
    public DateTime Date { get; set; }
    public required TimeOfDay EndTime { get; set; }
    public required TimeOfDay StartTime { get; set; }
}
