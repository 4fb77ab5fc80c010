using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Time;

namespace Qualara.Actors.Web.ServiceClients
{
    /// <summary>
    /// Represents a request to update actor working hours.
    /// </summary>
    public class ChangeActorWorkingHoursModelUpdate : IModelUpdateContract<Actor>
    {
        /// <summary>
        /// Optional. Providing this parameter will attempt to update end time. Must not be earlier than start time.
        /// </summary>
        public Optional<TimeOfDay> EndTime { get; set; }

        /// <summary>
        /// Required. Actor working hours id to update.
        /// </summary>
        public required int Id { get; set; }

        /// <summary>
        /// Optional. Providing this parameter will attempt to update start time. Must be prior to existing end time.
        /// </summary>
        public Optional<TimeOfDay> StartTime { get; set; }
    }
}
