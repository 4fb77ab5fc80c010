/*
 * Holds a partial change to yearly recurrence settings, with each member wrapped in Optional. It
 * fits update lists for recurrence-bearing entities and for calendar tasks.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Scheduling.Web.ServiceClients;

public class ChangeTaskYearlyRecurrenceSettingsModelUpdate
    : IModelUpdateContract<IHasRecurrenceSettings>, IModelUpdateContract<CalendarTaskEntity>
{
    public Optional<RecurrenceDayNumberInMonthKind?> DayNumberInMonthKind { get; set; }

    public Optional<RecurrenceDayOfMonthKind?> DayOfMonthKind { get; set; }

    /// <summary>
    /// Month is a non-nullable MonthKind inside Optional, so it can be absent but not null. The day
    /// kinds above and NthDay below can carry null.
    /// </summary>
    public Optional<MonthKind> Month { get; set; }

    public Optional<int?> NthDay { get; set; }

    /// <summary>
    /// NthYear, like NthMonth and NthWeek in the sibling updates, is a plain int with no range
    /// check here.
    /// </summary>
    public Optional<int> NthYear { get; set; }

    public Optional<DateTimeOffset> RecurrenceStart { get; set; }

    public Optional<RecurrenceStopKind> RecurrenceStopKind { get; set; }

    public Optional<int?> StopRecurrenceAfterNOccurrences { get; set; }

    public Optional<DateTimeOffset?> StopRecurrenceOn { get; set; }

    public Optional<YearlyRecurrenceSettingsKind> YearlyRecurrenceSettingsKind { get; set; }
}
