/*
 * Data for one event log entry: type, subject, description, an optional organizational unit id and
 * creation info, while the entry's content text is held in EventLogRecordContent.
 */
#nullable enable
using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    /// <summary>
    /// In the debugger a record with Id 42 shows as "EventLogRecord Id=42".
    /// </summary>
    [DebuggerDisplay("EventLogRecord Id={Id}")]
    public class EventLogRecord
    {
        public ModificationInfo? CreatedInfo { get; set; }

        public string? Description { get; set; }

        public int Id { get; set; }

        public int? OrganizationalUnitId { get; set; }

        public string? Subject { get; set; }

        public string? Type { get; set; }
    }
}
