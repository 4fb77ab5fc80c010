/*
 * Request with an Optional list of entity type system names.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Security.Web.ServiceClients
{
    public class GetEntityTypesRequest :
        IRequest
    {
        /// <summary>
        /// Written as Core.Contract.Api.Optional because the file has no using for that namespace.
        /// The name resolves through the enclosing Qualara namespace.
        /// </summary>
        public Core.Contract.Api.Optional<IList<string>> SystemNames
        {
            get;
            set;
        }
    }
}
