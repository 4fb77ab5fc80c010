/*
 * Request contract for task types with two Optional members: an IncludeArchived flag and a
 * TaskTypeProperties value. Nothing is required when the object is created.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Scheduling.Web.ServiceClients
{
    public class GetTaskTypesRequest : IRequest
    {
        public Optional<bool> IncludeArchived { get; set; }
        public Optional<TaskTypeProperties> PropertiesToLoad { get; set; }
    }
}
