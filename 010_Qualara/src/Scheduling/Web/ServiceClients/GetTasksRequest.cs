/*
 * Request contract whose only member is an Optional list of task ids.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Scheduling.Web.ServiceClients
{
    public class GetTasksRequest : IRequest
    {
        public Optional<IList<int>> TaskIds { get; set; }
    }
}
