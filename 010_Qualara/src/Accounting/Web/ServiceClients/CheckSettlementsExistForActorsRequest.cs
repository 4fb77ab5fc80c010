/*
 * Request carrying the list of actor ids whose settlements are checked for existence.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class CheckSettlementsExistForActorsRequest : IRequest
    {
        public required IReadOnlyList<int> ActorIds { get; set; }
    }
}
