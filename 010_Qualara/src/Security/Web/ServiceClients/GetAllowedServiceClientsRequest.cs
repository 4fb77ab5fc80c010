/*
 * Request with no members; it carries no data.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Security.Web.ServiceClients
{
    public class GetAllowedServiceClientsRequest :
        IRequest
    {
    }
}
