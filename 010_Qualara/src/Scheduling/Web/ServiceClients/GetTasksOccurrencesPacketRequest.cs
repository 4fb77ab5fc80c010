/*
 * Request contract with the same five required members as GetTasksOccurrencesRequest:
 * CalendarTaskIds, FromDate, ToDate, GetTasks and PropertiesToLoad. It adds one Optional
 * TaskTypesFilter, which is the only member that can be left unset.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Scheduling.Web.ServiceClients
{
    public class GetTasksOccurrencesPacketRequest : IRequest
    {
        public required IList<int> CalendarTaskIds { get; set; }
        public required DateTimeOffset FromDate { get; set; }
        public required bool GetTasks { get; set; }
        public required TaskProperties PropertiesToLoad { get; set; }
        public Optional<TaskTypesFilter> TaskTypesFilter { get; set; }
        public required DateTimeOffset ToDate { get; set; }
    }
}
