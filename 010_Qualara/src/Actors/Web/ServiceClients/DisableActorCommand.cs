/*
 * Command to disable one actor, with an optional OuId. EnableActorCommand has the same shape and
 * result type.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Actors.Web.ServiceClients
{
    public class DisableActorCommand : ICommandWithResult<ChangeActorEnabledStateResult>
    {
        public required int ActorId { get; set; }
        public Optional<int> OuId { get; set; }
    }
}
