/*
 * Request contract for task states. Both the ids to include and the ids to exclude are Optional
 * wrappers, so either can be left unset.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Scheduling.Web.ServiceClients
{
    public class GetTaskStatesRequest : IRequest
    {
        public Optional<IList<int>> Ids { get; set; }
        public Optional<IList<int>> IdsToExclude { get; set; }
    }
}
