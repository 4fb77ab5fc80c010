/*
 * A command carrying a required list of membership operations. It also implements
 * IMayDependOnInputCommand with int.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Actors.Web.ServiceClients;

public class UpdateActorGroupsMembershipCommand : ICommandWithResult<Unit>, IMayDependOnInputCommand<int>
{
	public required IList<MembershipOperation> Operations { get; set; }
}
