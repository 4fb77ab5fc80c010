/*
 * Command to enable one actor, with an optional OuId. It mirrors DisableActorCommand and has the
 * same ChangeActorEnabledStateResult type.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Actors.Web.ServiceClients
{
    public class EnableActorCommand : ICommandWithResult<ChangeActorEnabledStateResult>
    {
        public required int ActorId { get; set; }
        public Optional<int> OuId { get; set; }
    }
}
