/*
 * Declares the blocking queries of the inventory item service: existence checks, single and bulk
 * item fetches, pattern matching and lookup, availability paging by location, and cost and stock
 * price reads. Each takes a request object and returns its payload in a Response. The async
 * interface repeats these signatures with Task wrappers, so the two must change together.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
	using Qualara.Core.Contract.Api.Attributes;
	using Qualara.Core.Contract.Api.Response;
	using Qualara.Core.Contract.Api.Response.Result;

	public interface IInventoryItemApiServiceClient
	{
		[MustUseReturnValue]
		Response<System.Collections.Generic.IList<InventoryItemExistenceInfo>> CheckInventoryItemsExist(CheckInventoryItemsExistRequest request);

		[MustUseReturnValue]
		Response<GetResult<InventoryItemDescriptor>> GetBestInventoryItemMatchByPattern(GetBestInventoryItemMatchByPatternRequest request);

		[MustUseReturnValue]
		Response<InventoryItemAvailabilityInLocationPageResult> GetInventoryItemAvailabilityInLocationPage(GetInventoryItemAvailabilityInLocationPageRequest request);

		[MustUseReturnValue]
		Response<GetResult<InventoryItemDescriptor>> GetInventoryItemById(GetInventoryItemByIdRequest request);

		/// <summary>
		/// The bulk fetch returns StockItem-keyed results, while the single fetch returns a
		/// GetResult.
		/// </summary>
		[MustUseReturnValue]
		Response<System.Collections.Generic.IList<KeyedResult<StockItem, InventoryItemDescriptor>>> GetInventoryItemByIds(GetInventoryItemByIdsRequest request);

		[MustUseReturnValue]
		Response<System.Collections.Generic.IList<InventoryItemAvailableCostPrice>> GetInventoryItemsAvailableCostPrice(GetInventoryItemsAvailableCostPriceRequest request);

		[MustUseReturnValue]
		Response<GetResult<InventoryItemStockPricesInfo>> GetInventoryItemStockPrices(GetInventoryItemStockPricesRequest request);

		[MustUseReturnValue]
		Response<System.Collections.Generic.IList<InventoryItemDescriptor>> LookupInventoryItems(LookupInventoryItemsRequest request);
	}
}
