/*
 * Request contract that needs one TaskId and takes an Optional list of ids next to it.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Scheduling.Web.ServiceClients
{
    public class GetTaskWorklogsRequest : IRequest
    {
        public Optional<IList<int>> Ids { get; set; }
        public required int TaskId { get; set; }
    }
}
