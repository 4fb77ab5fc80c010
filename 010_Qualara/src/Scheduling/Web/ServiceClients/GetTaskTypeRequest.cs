/*
 * Request contract that identifies one task type by a required integer id. An Optional
 * TaskTypeProperties value sits next to the id.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Scheduling.Web.ServiceClients
{
    public class GetTaskTypeRequest : IRequest
    {
        public required int Id { get; set; }
        public Optional<TaskTypeProperties> PropertiesToLoad { get; set; }
    }
}
