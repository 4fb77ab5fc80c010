/*
 * Work schedule for one user on one date with start and end times; the minutes per day and both
 * overwrite kinds are nullable.
 */
using Qualara.Core.Contract.Api.Time;

namespace Qualara.Financial.Web.ServiceClients
{
    public class AssigneeDateWorkSchedule
    {
        public DateTime Date { get; set; }
        public TimeOfDay EndTime { get; set; }
        public int? MinutesPerDay { get; set; }
        public TimeOfDay StartTime { get; set; }
        public int UserId { get; set; }
        public AssigneeWorkDayScheduleOverwriteKind? WorkShiftOverwriteKind { get; set; }
        public AssigneeWorkDayScheduleOverwriteKind? WorkTimeOverwriteKind { get; set; }
    }
}
