/*
 * Holds a partial change to daily recurrence settings, with each member wrapped in Optional. It
 * fits update lists for recurrence-bearing entities and for calendar tasks.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Scheduling.Web.ServiceClients;

public class ChangeTaskDailyRecurrenceSettingsModelUpdate
    : IModelUpdateContract<IHasRecurrenceSettings>, IModelUpdateContract<CalendarTaskEntity>
{
    public Optional<DailyRecurrenceSettingsKind> DailyRecurrenceSettingsKind { get; set; }

    public Optional<int> NthDay { get; set; }

    public Optional<DateTimeOffset> RecurrenceStart { get; set; }

    public Optional<RecurrenceStopKind> RecurrenceStopKind { get; set; }

    /// <summary>
    /// An Optional around int? keeps two states apart: an absent Optional and a null stop count.
    /// </summary>
    public Optional<int?> StopRecurrenceAfterNOccurrences { get; set; }

    public Optional<DateTimeOffset?> StopRecurrenceOn { get; set; }
}
