/*
 * Command resetting an organizational unit's product dashboard tab list to its parent level;
 * returns Unit.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class ResetProductDashboardTabListToParentLevelCommand : ICommandWithResult<Unit>
{
	public required int OrganizationalUnitId { get; set; }
}
