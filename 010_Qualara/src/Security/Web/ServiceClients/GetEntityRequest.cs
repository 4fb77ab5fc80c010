/*
 * Request naming one entity by a required EntityReference.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Security.Web.ServiceClients
{
    public class GetEntityRequest :
        IRequest
    {
        public required EntityReference EntityReference
        {
            get;
            set;
        }
    }
}
