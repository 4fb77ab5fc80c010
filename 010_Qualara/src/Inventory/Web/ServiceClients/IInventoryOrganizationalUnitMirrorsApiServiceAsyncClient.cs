/*
 * Async twin of the organizational unit mirror client, adding a Task-returning form of the
 * synchronize command whose Response carries Unit, so no data value comes back.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
	using Qualara.Core.Contract.Api.Attributes;
	using Qualara.Core.Contract.Api.Response;
	using Qualara.Core.Contract.Api.Response.Result;

	public interface IInventoryOrganizationalUnitMirrorsApiServiceAsyncClient : IInventoryOrganizationalUnitMirrorsApiServiceClient
	{
		[MustUseReturnValue]
		System.Threading.Tasks.Task<Response<Unit>> SynchronizeInventoryOrganizationalUnitMirrorsAsync(SynchronizeInventoryOrganizationalUnitMirrorsCommand command);
	}
}
