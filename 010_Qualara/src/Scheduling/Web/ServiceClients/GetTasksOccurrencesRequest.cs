/*
 * Request contract that lists calendar task ids with a FromDate to ToDate window, a GetTasks flag
 * and a TaskProperties selection. All five members are required.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Scheduling.Web.ServiceClients
{
    public class GetTasksOccurrencesRequest : IRequest
    {
        public required IList<int> CalendarTaskIds { get; set; }
        public required DateTimeOffset FromDate { get; set; }
        public required bool GetTasks { get; set; }
        public required TaskProperties PropertiesToLoad { get; set; }
        public required DateTimeOffset ToDate { get; set; }
    }
}
