/*
 * Request contract that carries one required list of worklog ids.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Scheduling.Web.ServiceClients
{
    public class GetTaskWorklogsByIdsRequest : IRequest
    {
        public required IList<int> Ids { get; set; }
    }
}
