/*
 * Memberless request implementing IRequest; it takes no parameters.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    public class GetGeneralTasksRequest : IRequest
    {
    }
}
