/*
 * Holds one user's assignee settings: an optional break; default, Saturday and Sunday work shifts;
 * default minutes per day; external bookability; order; timesheet reminder; overtime product; hour
 * products; and four lists of per-date and per-day overwrites for work shifts and work times.
 * UserId is the only member an object initializer must set. The break, shifts, minutes and
 * overtime product are nullable and stay null unless assigned.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Audit;
using System.Diagnostics;

namespace Qualara.Financial.Web.ServiceClients
{
    [DebuggerDisplay("TaskAssigneeOption Id={Id}")]
    public class TaskAssigneeOption
    {
        public TaskAssigneeOptionBreak? Break { get; set; }

        public ModificationInfo? CreatedInfo { get; set; }

        public int? DefaultMinutesPerDay { get; set; }

        public TaskAssigneeOptionDefaultWorkShift? DefaultWorkShift { get; set; }

        public IList<TaskAssigneeHourProduct> HourProducts { get; set; }

        public int Id { get; set; }
        public bool IsExternallyBookable { get; set; }

        public int Order { get; set; }

        public bool RemindAboutNotApprovedTimesheet { get; set; }

        public TaskAssigneeOptionDefaultWorkShift? SaturdayWorkShift { get; set; }

        public TaskAssigneeOptionDefaultWorkShift? SundayWorkShift { get; set; }

        public ModificationInfo? UpdatedInfo { get; set; }

        public required int UserId { get; set; }

        public int? WorkLogOvertimeProductId { get; set; }

        public IList<AssigneeWorkShiftPerDateOverwrite> WorkShiftPerDateOverwrites { get; set; }

        public IList<AssigneeWorkShiftPerDayOverwrite> WorkShiftPerDayOverwrite { get; set; }

        public IList<AssigneeWorkTimePerDateOverwrite> WorkTimePerDateOverwrites { get; set; }

        public IList<AssigneeWorkTimePerDayOverwrite> WorkTimePerDayOverwrites { get; set; }

        /// <summary>
        /// Starts all five lists empty, so a new option has no hour products and no overwrites, and
        /// code can add to or loop over them without a null check.
        /// </summary>
        public TaskAssigneeOption()
        {
            HourProducts = new List<TaskAssigneeHourProduct>();
            WorkShiftPerDateOverwrites = new List<AssigneeWorkShiftPerDateOverwrite>();
            WorkShiftPerDayOverwrite = new List<AssigneeWorkShiftPerDayOverwrite>();
            WorkTimePerDateOverwrites = new List<AssigneeWorkTimePerDateOverwrite>();
            WorkTimePerDayOverwrites = new List<AssigneeWorkTimePerDayOverwrite>();
        }
    }
}
