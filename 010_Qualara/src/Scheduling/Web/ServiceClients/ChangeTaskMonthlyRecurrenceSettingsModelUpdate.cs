/*
 * Holds a partial change to monthly recurrence settings, with each member wrapped in Optional. It
 * fits update lists for recurrence-bearing entities and for calendar tasks.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Scheduling.Web.ServiceClients;

public class ChangeTaskMonthlyRecurrenceSettingsModelUpdate
    : IModelUpdateContract<IHasRecurrenceSettings>, IModelUpdateContract<CalendarTaskEntity>
{
    /// <summary>
    /// Both day kinds are nullable enums inside Optional, so either one can carry null as well as
    /// be absent.
    /// </summary>
    public Optional<RecurrenceDayNumberInMonthKind?> DayNumberInMonthKind { get; set; }

    public Optional<RecurrenceDayOfMonthKind?> DayOfMonthKind { get; set; }

    public Optional<MonthlyRecurrenceSettingsKind> MonthlyRecurrenceSettingsKind { get; set; }

    /// <summary>
    /// Unlike the daily update, NthDay here is nullable inside its Optional, while NthMonth is not.
    /// </summary>
    public Optional<int?> NthDay { get; set; }

    public Optional<int> NthMonth { get; set; }

    public Optional<DateTimeOffset> RecurrenceStart { get; set; }

    public Optional<RecurrenceStopKind> RecurrenceStopKind { get; set; }

    public Optional<int?> StopRecurrenceAfterNOccurrences { get; set; }

    public Optional<DateTimeOffset?> StopRecurrenceOn { get; set; }
}
