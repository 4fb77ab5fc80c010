/*
 * Request contract that carries a required list of ISearchCondition items.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Search;

namespace Qualara.Scheduling.Web.ServiceClients
{
    public class GetTasksByCriteriaRequest : IRequest
    {
        public required IList<ISearchCondition> Conditions { get; set; }
    }
}
