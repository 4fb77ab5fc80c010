/*
 * Partial set of task assignee options for one user, exposed through ITaskAssigneeOptionUpdate.
 * Every member except UserId is wrapped in Optional, so each can be left unset independently. Work
 * shifts and work times have separate override lists, one keyed per day and one per date. The
 * break, default, Saturday and Sunday shifts each have their own update type.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients
{
    public partial class CreateTaskAssigneeOptionUpdate : ITaskAssigneeOptionUpdate
    {
        public Optional<SetTaskAssigneeOptionBreakUpdate> BreakUpdate { get; set; }

        public Optional<int> DefaultMinutesPerDay { get; set; }

        public Optional<SetTaskAssigneeOptionDefaultWorkShiftUpdate> DefaultWorkShiftUpdate { get; set; }

        public Optional<IReadOnlyList<int>> HourProductIds { get; set; }

        public Optional<bool> IsExternallyBookable { get; set; }

        public Optional<bool> RemindAboutNotApprovedTimesheet { get; set; }

        public Optional<SetTaskAssigneeOptionSaturdayWorkShiftUpdate> SaturdayWorkShiftUpdate { get; set; }

        public Optional<SetTaskAssigneeOptionSundayWorkShiftUpdate> SundayWorkShiftUpdate { get; set; }

        /// <summary>
        /// Plain int rather than Optional and not marked required, so it stays 0 unless a caller
        /// sets it.
        /// </summary>
        public int UserId { get; set; }

        public Optional<int> WorkLogOvertimeProductId { get; set; }

        public Optional<IList<ITaskAssigneeOptionWorkShiftPerDateOverwriteUpdate>> WorkShiftPerDateUpdates { get; set; }

        public Optional<IList<ITaskAssigneeOptionWorkShiftPerDayOverwriteUpdate>> WorkShiftPerDayUpdates { get; set; }

        public Optional<IList<ITaskAssigneeOptionWorkTimePerDateOverwriteUpdate>> WorkTimePerDateUpdates { get; set; }

        public Optional<IList<ITaskAssigneeOptionWorkTimePerDayOverwriteUpdate>> WorkTimePerDayUpdates { get; set; }
    }
}
