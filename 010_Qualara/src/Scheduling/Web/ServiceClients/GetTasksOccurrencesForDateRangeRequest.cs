/*
 * Request contract for task occurrences between FromDate and ToDate. The GetTasks flag and the
 * TaskProperties selection are also required, so callers must give both explicitly.
 */
using Qualara.Core.Contract.Api.Requests;
using System;

namespace Qualara.Scheduling.Web.ServiceClients
{
    public class GetTasksOccurrencesForDateRangeRequest : IRequest
    {
        public required DateTimeOffset FromDate { get; set; }
        public required bool GetTasks { get; set; }
        public required TaskProperties PropertiesToLoad { get; set; }
        public required DateTimeOffset ToDate { get; set; }
    }
}
