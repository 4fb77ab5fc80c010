/*
 * A command scoped to one organizational unit by required id, declared through ICommandWithResult
 * with Unit as its result type.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Actors.Web.ServiceClients;

public class ResetActorsSetupCommand : ICommandWithResult<Unit>
{
	public required int OrganizationalUnitId { get; set; }
}
