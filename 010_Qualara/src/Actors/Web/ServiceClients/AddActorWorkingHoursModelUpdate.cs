using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Time;

namespace Qualara.Actors.Web.ServiceClients
{
    /// <summary>
    /// Represents a request to add actor working hours to an actor.
    /// </summary>
    public class AddActorWorkingHoursModelUpdate : IModelUpdateContract<Actor>
    {
        /// <summary>
        /// A required field, specifying for which day this belongs.
        /// </summary>
        public required DayOfWeek DayOfWeek { get; set; }

        /// <summary>
        /// A required field, providing the required end time for setting these particular working hours.
        /// </summary>
        public required TimeOfDay EndTime { get; set; }

        /// <summary>
        /// A required field, providing the required start time for setting these particular working hours.
        /// </summary>
        public required TimeOfDay StartTime { get; set; }
    }
}
