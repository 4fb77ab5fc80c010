/*
 * Adds a Task-returning twin for each of the six calls in IInventoryEntryApiServiceClient, which
 * it extends, keeping the same request or command type and the same Response payload. A consumer
 * holding this interface can therefore use either the blocking or the awaitable form.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
	using Qualara.Core.Contract.Api.Attributes;
	using Qualara.Core.Contract.Api.Response;
	using Qualara.Core.Contract.Api.Response.Result;

	public interface IInventoryEntryApiServiceAsyncClient : IInventoryEntryApiServiceClient
	{
		[MustUseReturnValue]
		System.Threading.Tasks.Task<Response<InventoryEntryInfoPageResult>> GetInventoryEntryInfoPageAsync(GetInventoryEntryInfoPageRequest request);

		[MustUseReturnValue]
		System.Threading.Tasks.Task<Response<GetResult<InventoryEntryInfo>>> GetNonStockInventoryEntryInfoAsync(GetNonStockInventoryEntryInfoRequest request);

		[MustUseReturnValue]
		System.Threading.Tasks.Task<Response<GetResult<ResetInventoryEntriesCostPriceRequisition>>> GetResetInventoryEntriesCostPriceRequisitionAsync(GetResetInventoryEntriesCostPriceRequisitionRequest request);

		/// <summary>
		/// Each InventoryEntryInfo comes back paired with an int key in a KeyedResult, inside a
		/// read-only list rather than a bare list of entries.
		/// </summary>
		[MustUseReturnValue]
		System.Threading.Tasks.Task<Response<System.Collections.Generic.IReadOnlyList<KeyedResult<int, InventoryEntryInfo>>>> GetStockInventoryEntriesByStockEntryIdsAsync(GetStockInventoryEntriesByStockEntryIdsRequest request);

		[MustUseReturnValue]
		System.Threading.Tasks.Task<Response<Unit>> SetInventoryAppendixesFinancialDateAsync(SetInventoryAppendixesFinancialDateCommand command);

		[MustUseReturnValue]
		System.Threading.Tasks.Task<Response<StartResetInventoryEntriesCostPriceResult>> StartResetInventoryEntriesCostPriceAsync(StartResetInventoryEntriesCostPriceCommand command);
	}
}
