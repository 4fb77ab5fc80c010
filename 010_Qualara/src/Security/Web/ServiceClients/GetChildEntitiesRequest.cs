/*
 * Single-parent form of the child entity request. Here the parent reference itself is Optional,
 * and so is IncludePermissions.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Security.Web.ServiceClients
{
    public class GetChildEntitiesRequest : IRequest
    {
        public Optional<bool> IncludePermissions
        {
            get;
            set;
        }

        public Optional<EntityReference> ParentReference
        {
            get;
            set;
        }
    }
}
