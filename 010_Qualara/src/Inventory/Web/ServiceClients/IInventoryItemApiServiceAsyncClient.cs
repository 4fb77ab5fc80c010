/*
 * Extends the synchronous inventory item client with Task-returning versions of all eight item
 * queries. Each one takes the same request type and yields the same Response payload as its
 * blocking twin. Because the base interface's methods are inherited, an implementer must supply
 * both sets. Every method here takes a request object, none a command.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
	using Qualara.Core.Contract.Api.Attributes;
	using Qualara.Core.Contract.Api.Response;
	using Qualara.Core.Contract.Api.Response.Result;

	public interface IInventoryItemApiServiceAsyncClient : IInventoryItemApiServiceClient
	{
		[MustUseReturnValue]
		System.Threading.Tasks.Task<Response<System.Collections.Generic.IList<InventoryItemExistenceInfo>>> CheckInventoryItemsExistAsync(CheckInventoryItemsExistRequest request);

		/// <summary>
		/// Yields a single GetResult of InventoryItemDescriptor, whereas LookupInventoryItemsAsync
		/// yields a list of descriptors.
		/// </summary>
		[MustUseReturnValue]
		System.Threading.Tasks.Task<Response<GetResult<InventoryItemDescriptor>>> GetBestInventoryItemMatchByPatternAsync(GetBestInventoryItemMatchByPatternRequest request);

		[MustUseReturnValue]
		System.Threading.Tasks.Task<Response<InventoryItemAvailabilityInLocationPageResult>> GetInventoryItemAvailabilityInLocationPageAsync(GetInventoryItemAvailabilityInLocationPageRequest request);

		[MustUseReturnValue]
		System.Threading.Tasks.Task<Response<GetResult<InventoryItemDescriptor>>> GetInventoryItemByIdAsync(GetInventoryItemByIdRequest request);

		/// <summary>
		/// Each entry pairs a StockItem key with its InventoryItemDescriptor, rather than using an
		/// int key.
		/// </summary>
		[MustUseReturnValue]
		System.Threading.Tasks.Task<Response<System.Collections.Generic.IList<KeyedResult<StockItem, InventoryItemDescriptor>>>> GetInventoryItemByIdsAsync(GetInventoryItemByIdsRequest request);

		[MustUseReturnValue]
		System.Threading.Tasks.Task<Response<System.Collections.Generic.IList<InventoryItemAvailableCostPrice>>> GetInventoryItemsAvailableCostPriceAsync(GetInventoryItemsAvailableCostPriceRequest request);

		[MustUseReturnValue]
		System.Threading.Tasks.Task<Response<GetResult<InventoryItemStockPricesInfo>>> GetInventoryItemStockPricesAsync(GetInventoryItemStockPricesRequest request);

		[MustUseReturnValue]
		System.Threading.Tasks.Task<Response<System.Collections.Generic.IList<InventoryItemDescriptor>>> LookupInventoryItemsAsync(LookupInventoryItemsRequest request);
	}
}
