using Qualara.Core.Contract.Api.Time;
using System.Diagnostics;

namespace Qualara.Actors.Web.ServiceClients
{
    /// <summary>
    /// Represents actor working hours.
    /// </summary>
    [DebuggerDisplay("ActorWorkingHours Id={Id}")]
    public class ActorWorkingHours
    {
        /// <summary>
        /// Day of week.
        /// </summary>
        public DayOfWeek DayOfWeek { get; set; }

        /// <summary>
        /// End time.
        /// </summary>
        public TimeOfDay EndTime { get; set; }

        /// <summary>
        /// Actor working hours Id.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Gets the owning actor.
        /// </summary>
        public Actor Owner { get; set; }

        /// <summary>
        /// Start time.
        /// </summary>
        public TimeOfDay StartTime { get; set; }
    }
}
