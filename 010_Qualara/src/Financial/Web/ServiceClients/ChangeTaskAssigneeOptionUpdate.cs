/*
 * Updates the task assignee options of one user. These cover default minutes per day, hour
 * products, the overtime product, external booking and the timesheet reminder. They also cover
 * break and work shift updates for default days, Saturday and Sunday, and per-date and per-day
 * overwrites of work shifts and work times. It implements ITaskAssigneeOptionUpdate rather than
 * IModelUpdateContract.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients
{
    public class ChangeTaskAssigneeOptionUpdate : ITaskAssigneeOptionUpdate
    {
        public Optional<ITaskAssigneeOptionBreakUpdate> BreakUpdate { get; set; }

        public Optional<int?> DefaultMinutesPerDay { get; set; }

        public Optional<ITaskAssigneeOptionDefaultWorkShiftUpdate> DefaultWorkShiftUpdate { get; set; }

        public Optional<IReadOnlyList<int>> HourProductIds { get; set; }

        public Optional<bool> IsExternallyBookable { get; set; }

        public Optional<bool> RemindAboutNotApprovedTimesheet { get; set; }

        public Optional<ITaskAssigneeOptionSaturdayWorkShiftUpdate> SaturdayWorkShiftUpdate { get; set; }

        public Optional<ITaskAssigneeOptionSundayWorkShiftUpdate> SundayWorkShiftUpdate { get; set; }

        /// <summary>
        /// UserId is neither required nor Optional, so an instance built without setting it holds
        /// 0.
        /// </summary>
        public int UserId { get; set; }

        public Optional<int?> WorkLogOvertimeProductId { get; set; }

        public Optional<IList<ITaskAssigneeOptionWorkShiftPerDateOverwriteUpdate>> WorkShiftPerDateUpdates { get; set; }

        public Optional<IList<ITaskAssigneeOptionWorkShiftPerDayOverwriteUpdate>> WorkShiftPerDayUpdates { get; set; }

        public Optional<IList<ITaskAssigneeOptionWorkTimePerDateOverwriteUpdate>> WorkTimePerDateUpdates { get; set; }

        public Optional<IList<ITaskAssigneeOptionWorkTimePerDayOverwriteUpdate>> WorkTimePerDayUpdates { get; set; }
    }
}
