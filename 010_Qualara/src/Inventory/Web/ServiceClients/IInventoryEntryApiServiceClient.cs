/*
 * Declares the blocking calls of the inventory entry service: four reads that take request objects
 * and two calls that take commands. Each call returns its payload inside a Response and carries
 * MustUseReturnValue. The async client interface extends this one and repeats every signature, so
 * a change here must be made there too.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
	using Qualara.Core.Contract.Api.Attributes;
	using Qualara.Core.Contract.Api.Response;
	using Qualara.Core.Contract.Api.Response.Result;

	public interface IInventoryEntryApiServiceClient
	{
		[MustUseReturnValue]
		Response<InventoryEntryInfoPageResult> GetInventoryEntryInfoPage(GetInventoryEntryInfoPageRequest request);

		[MustUseReturnValue]
		Response<GetResult<InventoryEntryInfo>> GetNonStockInventoryEntryInfo(GetNonStockInventoryEntryInfoRequest request);

		[MustUseReturnValue]
		Response<GetResult<ResetInventoryEntriesCostPriceRequisition>> GetResetInventoryEntriesCostPriceRequisition(GetResetInventoryEntriesCostPriceRequisitionRequest request);

		[MustUseReturnValue]
		Response<System.Collections.Generic.IReadOnlyList<KeyedResult<int, InventoryEntryInfo>>> GetStockInventoryEntriesByStockEntryIds(GetStockInventoryEntriesByStockEntryIdsRequest request);

		/// <summary>
		/// Unit is the payload type, so this call hands back no data value beyond the Response.
		/// </summary>
		[MustUseReturnValue]
		Response<Unit> SetInventoryAppendixesFinancialDate(SetInventoryAppendixesFinancialDateCommand command);

		[MustUseReturnValue]
		Response<StartResetInventoryEntriesCostPriceResult> StartResetInventoryEntriesCostPrice(StartResetInventoryEntriesCostPriceCommand command);
	}
}
