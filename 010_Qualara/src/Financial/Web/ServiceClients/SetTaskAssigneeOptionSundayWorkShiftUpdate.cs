/*
 * Update for a task assignee option's Sunday work shift, given as required StartTime and EndTime
 * TimeOfDay values.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Time;

namespace Qualara.Financial.Web.ServiceClients;

public class SetTaskAssigneeOptionSundayWorkShiftUpdate : ITaskAssigneeOptionSundayWorkShiftUpdate
{
    public required TimeOfDay EndTime { get; set; }
    public required TimeOfDay StartTime { get; set; }
}
