/*
 * Request contract that identifies one task by a required integer id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Scheduling.Web.ServiceClients
{
    public class GetTaskRequest : IRequest
    {
        public required int Id { get; set; }
    }
}
