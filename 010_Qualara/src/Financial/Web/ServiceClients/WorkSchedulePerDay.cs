using Qualara.Core.Contract.Api.Time;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Allows specifying the minutes per day statically or working hours per day.
/// </summary>
public class WorkSchedulePerDay
{
    /// <summary>
    /// Either MinutesPerDay or the StartTime to EndTime span gives the day's working time, per the
    /// summary.
    /// </summary>
    public DayOfWeek Day { get; set; }
    public TimeOfDay EndTime { get; set; }
    public int? MinutesPerDay { get; set; }
    public TimeOfDay StartTime { get; set; }
}
