/*
 * A role model update naming, by required id, a field to drop from the role.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Actors.Web.ServiceClients;

public class RemoveRoleFieldUpdate : IModelUpdateContract<Role>
{
	public required int FieldId { get; set; }
}
