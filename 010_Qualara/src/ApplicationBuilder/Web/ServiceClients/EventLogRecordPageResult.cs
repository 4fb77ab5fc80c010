/*
 * One page of event log records plus a nullable overall count; a new instance starts with an empty
 * Entries list, and OverallEntryCount stays null until it is set.
 */
#nullable enable
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class EventLogRecordPageResult : IPageResult<EventLogRecord>
    {
        public IList<EventLogRecord>? Entries { get; set; }

        public int? OverallEntryCount { get; set; }

        public EventLogRecordPageResult()
        {
            Entries = new List<EventLogRecord>();
        }
    }
}
