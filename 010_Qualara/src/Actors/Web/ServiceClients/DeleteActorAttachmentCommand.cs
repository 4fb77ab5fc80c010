/*
 * Command to delete one actor attachment by id, reporting the outcome as a DeleteResultCode.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Actors.Web.ServiceClients
{
    public class DeleteActorAttachmentCommand : ICommandWithResult<DeleteResultCode>
    {
        public required int ActorAttachmentId { get; set; }
    }
}
