/*
 * Request contract that names one task assignee type by a required integer id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Scheduling.Web.ServiceClients
{
    public class GetTaskAssigneeTypeRequest : IRequest
    {
        public required int Id { get; set; }
    }
}
