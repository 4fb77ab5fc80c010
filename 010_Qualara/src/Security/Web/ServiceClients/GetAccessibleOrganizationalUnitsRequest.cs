/*
 * Request naming a permission type by a required system name, with an Optional list of
 * organizational unit ids.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Security.Web.ServiceClients
{
    public class GetAccessibleOrganizationalUnitsRequest :
        IRequest
    {
        public Optional<IList<int>> OrganizationalUnitIds
        {
            get;
            set;
        }

        public required string PermissionTypeSystemName
        {
            get;
            set;
        }
    }
}
