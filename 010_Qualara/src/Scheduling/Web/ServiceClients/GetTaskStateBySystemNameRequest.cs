/*
 * Request contract that identifies one task state by a required system name string.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Scheduling.Web.ServiceClients
{
    public class GetTaskStateBySystemNameRequest : IRequest
    {
        public required string SystemName { get; set; }
    }
}
