/*
 * Request contract that carries a required read-only list of user ids.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Scheduling.Web.ServiceClients
{
    public class GetUserWorklogLocksRequest : IRequest
    {
        public required IReadOnlyList<int> UserIds { get; set; }
    }
}
