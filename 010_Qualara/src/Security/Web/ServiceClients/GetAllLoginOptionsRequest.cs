/*
 * Request with no members, so it carries no filter.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Security.Web.ServiceClients
{
    public class GetAllLoginOptionsRequest :
        IRequest
    {
    }
}
