/*
 * Request that carries a required list of EntityReference values, each pairing an external id with
 * a type system name.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Security.Web.ServiceClients
{
    public class CheckEntitiesExistsRequest :
        IRequest
    {
        public required IList<EntityReference> EntityReferences
        {
            get;
            set;
        }
    }
}
