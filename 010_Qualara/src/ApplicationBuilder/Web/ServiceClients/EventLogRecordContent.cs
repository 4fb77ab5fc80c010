/*
 * Pairs the Content text with the event log record it belongs to, and has an Id of its own besides
 * the nested record's Id.
 */
#nullable enable
using System.Diagnostics;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    [DebuggerDisplay("EventLogRecordContent Id={Id}")]
    public class EventLogRecordContent
    {
        public string? Content { get; set; }

        public EventLogRecord? EventLogRecord { get; set; }

        public int Id { get; set; }
    }
}
