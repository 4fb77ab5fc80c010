/*
 * Request contract that identifies one task state by a required integer id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Scheduling.Web.ServiceClients
{
    public class GetTaskStateRequest : IRequest
    {
        public required int Id { get; set; }
    }
}
