/*
 * Request with an Optional parent reference and an Optional EntityInfoProperties value that names
 * which properties to load.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Security.Web.ServiceClients
{
    public class GetChildEntityInfosRequest :
        IRequest
    {
        public Optional<EntityReference> ParentReference
        {
            get;
            set;
        }

        public Optional<EntityInfoProperties> PropertiesToLoad
        {
            get;
            set;
        }
    }
}
