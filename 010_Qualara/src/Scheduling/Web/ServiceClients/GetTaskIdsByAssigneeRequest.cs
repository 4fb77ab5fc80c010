/*
 * Request contract that pairs a required list of assignee user ids with one required task state
 * system name, and both must be set when the object is created.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Scheduling.Web.ServiceClients
{
    public class GetTaskIdsByAssigneeRequest : IRequest
    {
        public required IList<int> AssigneeUserIds { get; set; }
        public required string TaskStateSystemName { get; set; }
    }
}
