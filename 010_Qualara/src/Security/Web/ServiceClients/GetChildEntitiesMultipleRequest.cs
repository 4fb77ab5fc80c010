/*
 * Request covering several parents at once: a required list of parent references plus an Optional
 * IncludePermissions flag.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Security.Web.ServiceClients
{
    public class GetChildEntitiesMultipleRequest :
        IRequest
    {
        public Optional<bool> IncludePermissions
        {
            get;
            set;
        }

        public required IList<EntityReference> ParentReferences
        {
            get;
            set;
        }
    }
}
