/*
 * Stored assignee type with an id, a display name and a system name, referenced by
 * CalendarTaskAssigneeEntity.AssigneeType.
 */
using System.Diagnostics;

namespace Qualara.Scheduling.Web.ServiceClients
{
    [DebuggerDisplay("CalendarTaskAssigneeTypeEntity Id={Id} SystemName={SystemName}")]
    public class CalendarTaskAssigneeTypeEntity
    {
        public string DisplayName { get; set; }

        public int Id { get; set; }

        public string SystemName { get; set; }
    }
}
