/*
 * Async twin of the identifier client: the inherited blocking uniqueness check gains a
 * Task-returning form with the same request and bool payload.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
	using Qualara.Core.Contract.Api.Attributes;
	using Qualara.Core.Contract.Api.Response;

	public interface IInventoryIdentifierApiServiceAsyncClient : IInventoryIdentifierApiServiceClient
	{
		[MustUseReturnValue]
		System.Threading.Tasks.Task<Response<bool>> IsInventoryIdentifierUniqueAsync(IsInventoryIdentifierUniqueRequest request);
	}
}
