/*
 * Command deleting a user by a required entity id. Its result is a DeleteResult from the Response
 * namespace.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.Security.Web.ServiceClients
{
    public class DeleteUserCommand :
        ICommandWithResult<DeleteResult>
    {
        public required int EntityId
        {
            get;
            set;
        }
    }
}
