/*
 * Asynchronous counterpart of the inventory financial account client, adding Task-returning forms
 * of its two lookups by number. FinancialAccount comes from the Accounting service clients
 * namespace, so both interfaces depend on that type.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
	using Qualara.Accounting.Web.ServiceClients;
	using Qualara.Core.Contract.Api.Attributes;
	using Qualara.Core.Contract.Api.Response;
	using Qualara.Core.Contract.Api.Response.Result;

	public interface IInventoryFinancialAccountApiServiceAsyncClient : IInventoryFinancialAccountApiServiceClient
	{
		[MustUseReturnValue]
		System.Threading.Tasks.Task<Response<GetResult<FinancialAccount>>> GetInventoryFinancialAccountByNumberAsync(GetInventoryFinancialAccountByNumberRequest request);

		[MustUseReturnValue]
		System.Threading.Tasks.Task<Response<System.Collections.Generic.IList<KeyedResult<int, FinancialAccount>>>> GetInventoryFinancialAccountsByNumbersAsync(GetInventoryFinancialAccountsByNumbersRequest request);
	}
}
