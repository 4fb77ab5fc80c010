/*
 * Result listing task ids; the list is null until it is assigned.
 */
using System.Collections.Generic;

namespace Qualara.Financial.Web.ServiceClients
{
    public class CheckingPendingTimeTrackingForTasksResult
    {
        public IReadOnlyList<int> TaskIdsWithPendingTimeTracking { get; set; }
    }
}
