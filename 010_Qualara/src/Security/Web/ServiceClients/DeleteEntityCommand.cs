/*
 * Command that deletes the entity named by a required EntityReference, with Unit as its result
 * type.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Security.Web.ServiceClients
{
    public class DeleteEntityCommand :
        ICommandWithResult<Unit>
    {
        public required EntityReference EntityReference
        {
            get;
            set;
        }
    }
}
