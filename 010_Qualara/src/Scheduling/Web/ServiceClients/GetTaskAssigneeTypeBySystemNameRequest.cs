/*
 * Request contract that names one task assignee type by a required system name string.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Scheduling.Web.ServiceClients
{
    public class GetTaskAssigneeTypeBySystemNameRequest : IRequest
    {
        public required string SystemName { get; set; }
    }
}
