/*
 * Request naming one organizational unit by its required id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Security.Web.ServiceClients
{
    public class GetFilteredIpAddressesRequest :
        IRequest
    {
        public required int OrganizationalUnitId
        {
            get;
            set;
        }
    }
}
