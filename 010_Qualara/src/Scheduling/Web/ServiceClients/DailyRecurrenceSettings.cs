/*
 * Holds a full set of daily recurrence values plus an Id, seen through IRecurrenceSettings. Unlike
 * the change update, its members are plain values; NthDay, the stop count and the stop date are
 * nullable.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Scheduling.Web.ServiceClients;

public class DailyRecurrenceSettings : IRecurrenceSettings
{
    public DailyRecurrenceSettingsKind DailyRecurrenceSettingsKind { get; set; }

    public int Id { get; set; }

    public int? NthDay { get; set; }

    public RecurrenceSettingsKind RecurrenceSettingsKind { get; set; }

    public DateTimeOffset RecurrenceStart { get; set; }

    public RecurrenceStopKind RecurrenceStopKind { get; set; }

    public int? StopRecurrenceAfterNOccurrences { get; set; }

    public DateTimeOffset? StopRecurrenceOn { get; set; }
}
