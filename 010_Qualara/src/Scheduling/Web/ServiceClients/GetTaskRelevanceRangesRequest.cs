/*
 * Request contract that carries one required list of task ids.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Scheduling.Web.ServiceClients
{
    public class GetTaskRelevanceRangesRequest : IRequest
    {
        public required IList<int> TaskIds { get; set; }
    }
}
