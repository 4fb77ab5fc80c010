/*
 * Command resetting an organizational unit's sale screen button layout to its parent; returns
 * Unit.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class ResetSaleScreenButtonLayoutToParentCommand : ICommandWithResult<Unit>
{
	public required int OrganizationalUnitId { get; set; }
}
