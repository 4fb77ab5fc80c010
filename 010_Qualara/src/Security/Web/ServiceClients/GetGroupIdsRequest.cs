/*
 * Request with two Optional filters, organizational unit id and trustee id, neither of which is
 * required.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Security.Web.ServiceClients
{
    public class GetGroupIdsRequest :
        IRequest
    {
        public Optional<int> OrganizationalUnitId
        {
            get;
            set;
        }

        public Optional<int> TrusteeId
        {
            get;
            set;
        }
    }
}
