/*
 * Command that deletes a predefined user login option given by its required entity id, with Unit
 * as its result type.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Security.Web.ServiceClients
{
    public class DeletePredefinedUserLoginOptionCommand :
        ICommandWithResult<Unit>
    {
        public required int EntityId
        {
            get;
            set;
        }
    }
}
