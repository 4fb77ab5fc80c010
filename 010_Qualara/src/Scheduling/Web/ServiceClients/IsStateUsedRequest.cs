/*
 * Request contract that names one state by a required integer id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Scheduling.Web.ServiceClients
{
    public class IsStateUsedRequest : IRequest
    {
        public required int Id { get; set; }
    }
}
