/*
 * Async twin of the test data client: the command for test products gains a Task-returning form
 * with the same command type and a Unit payload.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
	using Qualara.Core.Contract.Api.Attributes;
	using Qualara.Core.Contract.Api.Response;
	using Qualara.Core.Contract.Api.Response.Result;

	public interface IInventoryTestDataApiServiceAsyncClient : IInventoryTestDataApiServiceClient
	{
		[MustUseReturnValue]
		System.Threading.Tasks.Task<Response<Unit>> SetDefaultSupplerForTestProductsAsync(SetDefaultSupplerForTestProductsCommand command);
	}
}
