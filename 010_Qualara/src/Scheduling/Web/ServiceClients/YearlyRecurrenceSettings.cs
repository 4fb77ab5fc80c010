/*
 * Yearly recurrence rule for IRecurrenceSettings: a month, an NthYear number, a yearly kind, and
 * day settings given by a nullable NthDay and two nullable kinds. Like WeeklyRecurrenceSettings,
 * it carries a start and a stop kind with a nullable occurrence count and a nullable stop date.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Scheduling.Web.ServiceClients;

public class YearlyRecurrenceSettings : IRecurrenceSettings
{
    public RecurrenceDayNumberInMonthKind? DayNumberInMonthKind { get; set; }
    public RecurrenceDayOfMonthKind? DayOfMonthKind { get; set; }
    public int Id { get; set; }
    public MonthKind Month { get; set; }
    public int? NthDay { get; set; }
    public int NthYear { get; set; }
    public YearlyRecurrenceSettingsKind YearlyRecurrenceSettingsKind { get; set; }
    public RecurrenceSettingsKind RecurrenceSettingsKind { get; set; }
    public DateTimeOffset RecurrenceStart { get; set; }
    public RecurrenceStopKind RecurrenceStopKind { get; set; }
    public int? StopRecurrenceAfterNOccurrences { get; set; }
    public DateTimeOffset? StopRecurrenceOn { get; set; }
}
