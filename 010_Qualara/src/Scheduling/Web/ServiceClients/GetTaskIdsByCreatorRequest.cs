/*
 * Request contract that carries one required list of creator user ids.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Scheduling.Web.ServiceClients
{
    public class GetTaskIdsByCreatorRequest : IRequest
    {
        public required IList<int> CreatorUserIds { get; set; }
    }
}
