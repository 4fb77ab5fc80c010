/*
 * Command to delete the actor given by EntityId, declaring DeleteResult from the Response
 * namespace as its result.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.Actors.Web.ServiceClients
{
    public class DeleteActorCommand : ICommandWithResult<DeleteResult>
    {
        public required int EntityId { get; set; }
    }
}
