/*
 * Command carrying one required entity id, with Unit as its declared result type.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Scheduling.Web.ServiceClients
{
    public class RemoveTaskStateCommand : ICommandWithResult<Unit>
    {
        public required int EntityId { get; set; }
    }
}
