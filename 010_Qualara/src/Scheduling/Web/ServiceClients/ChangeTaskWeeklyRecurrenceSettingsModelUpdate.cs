/*
 * Holds a partial change to weekly recurrence settings, with each member wrapped in Optional. It
 * fits update lists for recurrence-bearing entities and for calendar tasks.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Scheduling.Web.ServiceClients;

public class ChangeTaskWeeklyRecurrenceSettingsModelUpdate
    : IModelUpdateContract<IHasRecurrenceSettings>, IModelUpdateContract<CalendarTaskEntity>
{
    /// <summary>
    /// Uses a concrete List&lt;DayOfWeek&gt; from System. Neither an empty list nor repeated days
    /// are rejected here.
    /// </summary>
    public Optional<List<DayOfWeek>> DaysOfWeek { get; set; }

    public Optional<int> NthWeek { get; set; }

    public Optional<DateTimeOffset> RecurrenceStart { get; set; }

    public Optional<RecurrenceStopKind> RecurrenceStopKind { get; set; }

    public Optional<int?> StopRecurrenceAfterNOccurrences { get; set; }

    public Optional<DateTimeOffset?> StopRecurrenceOn { get; set; }
}
