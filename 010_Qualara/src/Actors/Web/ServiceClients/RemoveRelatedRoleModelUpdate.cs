/*
 * A role model update naming, by required id, a related role to drop.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Actors.Web.ServiceClients;

public class RemoveRelatedRoleModelUpdate : IModelUpdateContract<Role>
{
	public required int RoleId { get; set; }
}
