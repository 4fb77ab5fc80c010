/*
 * Sends a command to synchronize inventory organizational unit mirrors; the Response holds Unit,
 * so the call returns no data value.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
	using Qualara.Core.Contract.Api.Attributes;
	using Qualara.Core.Contract.Api.Response;
	using Qualara.Core.Contract.Api.Response.Result;

	public interface IInventoryOrganizationalUnitMirrorsApiServiceClient
	{
		[MustUseReturnValue]
		Response<Unit> SynchronizeInventoryOrganizationalUnitMirrors(SynchronizeInventoryOrganizationalUnitMirrorsCommand command);
	}
}
