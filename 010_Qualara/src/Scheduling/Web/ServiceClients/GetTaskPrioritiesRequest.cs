/*
 * Request contract for task priorities. Its two id lists, one to include and one to exclude, are
 * Optional wrappers, so neither has to be set when the object is created.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Scheduling.Web.ServiceClients
{
    public class GetTaskPrioritiesRequest : IRequest
    {
        public Optional<IList<int>> Ids { get; set; }
        public Optional<IList<int>> IdsToExclude { get; set; }
    }
}
