/*
 * Actor related to a calendar task: the actor id, the full name and the fieldset's own id.
 */
using System.Diagnostics;

namespace Qualara.Scheduling.Web.ServiceClients
{
    [DebuggerDisplay("CalendarTaskRelatedActorFieldset Id={Id}")]
    public class CalendarTaskRelatedActorFieldset
    {
        public int ActorId { get; set; }

        public string FullName { get; set; }

        public int Id { get; set; }
    }
}
