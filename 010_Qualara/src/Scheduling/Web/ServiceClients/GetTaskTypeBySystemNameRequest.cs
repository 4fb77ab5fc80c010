/*
 * Request contract that identifies one task type by a required system name string.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Scheduling.Web.ServiceClients
{
    public class GetTaskTypeBySystemNameRequest : IRequest
    {
        public required string SystemName { get; set; }
    }
}
