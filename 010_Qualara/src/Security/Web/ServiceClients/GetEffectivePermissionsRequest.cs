/*
 * Request keyed by a required trustee id and organizational unit id. The entity type and
 * permission type system names are Optional and can each be left unset.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Security.Web.ServiceClients
{
    public class GetEffectivePermissionsRequest : IRequest
    {
        public Optional<string> EntityTypeSystemName
        {
            get;
            set;
        }

        public required int OrganizationalUnitId
        {
            get;
            set;
        }

        public Optional<string> PermissionTypeSystemName
        {
            get;
            set;
        }

        public required int TrusteeId
        {
            get;
            set;
        }
    }
}
