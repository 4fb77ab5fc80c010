/*
 * A command taking the required list of actor ids to unarchive, with Unit as its result type.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Actors.Web.ServiceClients;

public class UnarchiveActorsCommand : ICommandWithResult<Unit>
{
	public required IList<int> Ids { get; set; }
}
