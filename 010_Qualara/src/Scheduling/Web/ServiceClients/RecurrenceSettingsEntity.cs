/*
 * Recurrence settings record holding an id, a start time, a stop kind, a settings kind, a nullable
 * occurrence count and a nullable stop date for ending, and a time zone id string. The debugger
 * display shows only its Id.
 */
using System;
using System.Diagnostics;

namespace Qualara.Scheduling.Web.ServiceClients
{
    [DebuggerDisplay("RecurrenceSettingsEntity Id={Id}")]
    public class RecurrenceSettingsEntity
    {
        public int Id { get; set; }
        public DateTimeOffset RecurrenceStart { get; set; }
        public RecurrenceStopKind RecurrenceStopKind { get; set; }
        public RecurrenceSettingsKind SettingsKind { get; set; }
        public int? StopRecurrenceAfterNOccurrences { get; set; }
        public DateTimeOffset? StopRecurrenceOn { get; set; }
        public string TimeZoneId { get; set; }
    }
}
