/*
 * Request contract whose only member is an Optional read-only list of task ids.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Scheduling.Web.ServiceClients
{
    public class GetTasksPacketRequest : IRequest
    {
        public Optional<IReadOnlyList<int>> TaskIds { get; set; }
    }
}
