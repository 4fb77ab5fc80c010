/*
 * Monthly recurrence settings implementing IRecurrenceSettings. Id, NthMonth, the settings kinds,
 * the start and the stop kind are non-nullable values. The day-selection fields
 * (DayNumberInMonthKind, DayOfMonthKind, NthDay) and both stop limits are nullable. No member is
 * required, and no defaults are assigned.
 */
using System;

namespace Qualara.Scheduling.Web.ServiceClients
{
    public class MonthlyRecurrenceSettings : IRecurrenceSettings
    {
        public RecurrenceDayNumberInMonthKind? DayNumberInMonthKind { get; set; }
        public RecurrenceDayOfMonthKind? DayOfMonthKind { get; set; }
        public int Id { get; set; }
        public MonthlyRecurrenceSettingsKind MonthlyRecurrenceSettingsKind { get; set; }
        public int? NthDay { get; set; }
        public int NthMonth { get; set; }
        public RecurrenceSettingsKind RecurrenceSettingsKind { get; set; }
        public DateTimeOffset RecurrenceStart { get; set; }
        public RecurrenceStopKind RecurrenceStopKind { get; set; }
        public int? StopRecurrenceAfterNOccurrences { get; set; }
        public DateTimeOffset? StopRecurrenceOn { get; set; }
    }
}
