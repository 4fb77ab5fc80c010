/*
 * Request contract with no properties, so an instance carries no filter values at all.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Scheduling.Web.ServiceClients
{
    public class GetTaskAssigneeTypesRequest : IRequest
    {
    }
}
