/*
 * Request with no members; it names no user.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Security.Web.ServiceClients
{
    public class GetCurrentUserRequest :
        IRequest
    {
    }
}
