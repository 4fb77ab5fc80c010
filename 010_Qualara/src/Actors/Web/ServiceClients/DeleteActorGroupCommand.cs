/*
 * Command to delete one actor group by ActorGroupId, with Unit as its declared result type.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Actors.Web.ServiceClients
{
    public class DeleteActorGroupCommand : ICommandWithResult<Unit>
    {
        public required int ActorGroupId { get; set; }
    }
}
