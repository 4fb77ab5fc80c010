/*
 * Request contract that carries a required list of task type system name strings.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Scheduling.Web.ServiceClients
{
    public class GetTaskTypesBySystemNamesRequest : IRequest
    {
        public required IList<string> SystemNames { get; set; }
    }
}
