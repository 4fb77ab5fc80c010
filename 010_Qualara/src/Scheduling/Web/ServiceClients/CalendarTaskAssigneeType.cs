/*
 * Assignee type as clients see it: an id, a display name and a system name; the debugger view
 * shows the system name.
 */
using System.Diagnostics;

namespace Qualara.Scheduling.Web.ServiceClients
{
    [DebuggerDisplay("CalendarTaskAssigneeType SystemName={SystemName}")]
    public class CalendarTaskAssigneeType
    {
        public string DisplayName { get; set; }

        public int Id { get; set; }

        public string SystemName { get; set; }
    }
}
