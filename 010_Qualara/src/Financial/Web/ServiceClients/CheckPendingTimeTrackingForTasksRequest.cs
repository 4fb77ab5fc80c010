/*
 * Request carrying a required read-only list of task ids.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    public class CheckPendingTimeTrackingForTasksRequest : IRequest
    {
        public required IReadOnlyList<int> TaskIds { get; set; }
    }
}
