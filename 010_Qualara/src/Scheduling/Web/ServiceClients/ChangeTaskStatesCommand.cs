/*
 * Bundles state changes for several tasks into one command with a Unit result. The required list
 * is not checked for emptiness here.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Scheduling.Web.ServiceClients;

public class ChangeTaskStatesCommand : ICommandWithResult<Unit>
{
    public required IList<ChangeTaskStateInfo> ChangeTaskStatesInfo { get; set; }
}
