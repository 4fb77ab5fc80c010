/*
 * Extends the synchronous stock entry client with a Task-returning twin of every one of its
 * methods, named with an Async suffix and taking the same Command or Request type. An
 * implementation therefore supplies both forms, and any object of this type can also be passed
 * where IStockEntryApiServiceClient is expected. Each task yields the same Response shape as its
 * synchronous counterpart, so the same unwrapping applies. The outcome is held by the awaited
 * value, not by the Task alone.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients;

public interface IStockEntryApiServiceAsyncClient : IStockEntryApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<CheckStockCostPriceAdjustmentsHandledInAccountingResult>> CheckStockCostPriceAdjustmentsHandledInAccountingAsync(CheckStockCostPriceAdjustmentsHandledInAccountingRequest request);
    [MustUseReturnValue]
    Task<Response<int>> CreateInstanceCostPriceAdjustmentAsync(CreateInstanceCostPriceAdjustmentCommand command);
    /// <summary>
    /// Resolves to the same int the synchronous CreateStockEntry returns, available only once the
    /// task completes; CreateInstanceCostPriceAdjustmentAsync yields an int the same way.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<int>>                                                          CreateStockEntryAsync(CreateStockEntryCommand command);
    [MustUseReturnValue]
    Task<Response<DeleteAppendixStockEntriesResult>>                             DeleteAppendixStockEntriesAsync(DeleteAppendixStockEntriesCommand command);
    [MustUseReturnValue]
    Task<Response<Unit>>                                                         DeleteStockEntriesAsync(DeleteStockEntriesCommand command);
    /// <summary>
    /// Unlike DeleteStockEntriesAsync, which yields Unit, this single delete reports a
    /// DeleteResultCode, so the caller inspects that code as well as the Response.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<DeleteResultCode>>                                             DeleteStockEntryAsync(DeleteStockEntryCommand command);

    [MustUseReturnValue]
    Task<Response<AggregatedInventoryEntryPagedResult>>                               GetAggregatedInventoryEntryPageAsync(GetAggregatedInventoryEntryPageRequest request);
    
    [MustUseReturnValue]
    Task<Response<IList<StockAppendixSource>>>                                      GetDeliveredSourcesAsync(GetDeliveredSourcesRequest request);
    
    /// <summary>
    /// The date arrives in GetResult inside the Response, mirroring the synchronous
    /// GetLastSettlementStockDate, so both layers must be unpacked.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<GetResult<DateTimeOffset>>> GetLastSettlementStockDateAsync(GetLastSettlementStockDateRequest request);
    
    [MustUseReturnValue]
    Task<Response<GetProductAvailabilityResult>>                           GetProductAvailabilityAsync(GetProductAvailabilityRequest request);
    [MustUseReturnValue]
    Task<Response<GetProductsAvailabilityPageResult>>                      GetProductAvailabilityPageAsync(GetProductAvailabilityPageRequest request);
    [MustUseReturnValue]
    Task<Response<GetResult<ProductInstancesCandidatesInfo>>>              GetProductInstancesCandidatesInfoAsync(GetProductInstancesCandidatesInfoRequest request);

    /// <summary>
    /// Yields a mutable List keyed by StockItem, while GetStockItemsAvailabilityAsync yields an
    /// IReadOnlyList; both shapes match the synchronous interface exactly.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<List<KeyedResult<StockItem, GetProductAvailabilityResult>>>> GetProductsAvailabilityAsync(GetProductsAvailabilityRequest request);

    [MustUseReturnValue]
    Task<Response<GetProductsAvailabilitySummaryResult>>                        GetProductsAvailabilitySummaryAsync(GetProductsAvailabilitySummaryRequest request);
    [MustUseReturnValue]
    Task<Response<IReadOnlyList<ProductCurrentAvailabilityResult>>>       GetProductsCurrentAvailabilityAsync(GetProductsCurrentAvailabilityRequest request);
    
    [MustUseReturnValue]
    Task<Response<IList<KeyedResult<int, StockEntry>>>> GetStockEntriesByIdsAsync(GetStockEntriesByIdsRequest request);
    
    [MustUseReturnValue]
    Task<Response<IList<KeyedResult<int, IList<StockEntry>>>>> GetStockEntriesForAppendixesAsync(GetStockEntriesForAppendixesRequest request);

    /// <summary>
    /// Keys each StockEntry by ExternalStockEntryReference instead of an int id, so callers match
    /// results to the external references they sent.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<IList<KeyedResult<ExternalStockEntryReference, StockEntry>>>> GetStockEntriesForExternalReferencesAsync(GetStockEntriesForExternalReferencesRequest request);

    [MustUseReturnValue]
    Task<Response<List<StockCountsForProduct>>>                        GetStockEntriesStockCountsForProductAsync(GetStockEntriesStockCountsForProductRequest request);
    [MustUseReturnValue]
    Task<Response<GetResult<StockEntry>>>     GetStockEntryAsync(GetStockEntryRequest request);
    
    [MustUseReturnValue]
    Task<Response<StockEntryActualAvailability>> GetStockEntryActualAvailabilityAsync(GetStockEntryActualAvailabilityRequest request);
    
    [MustUseReturnValue]
    Task<Response<StockEntryPagedResult>>                               GetStockEntryPageAsync(GetStockEntryPageRequest request);
    
    [MustUseReturnValue]
    Task<Response<IList<LocationAndAvailability>>>              GetStockItemAvailabilityInLocationsAsync(GetStockItemAvailabilityInLocationsRequest request);

    /// <summary>
    /// The Task carries a ResponseList directly rather than a Response of a list, the same split as
    /// GetStockItemsInfoInOrganizationalUnitAsync, so callers read it through ResponseList's own
    /// members.
    /// </summary>
    [MustUseReturnValue]
    Task<ResponseList<KeyedResult<StockItem, StockItemInfo>>>       GetStockItemInfosAsync(GetStockItemInfosRequest request);

    [MustUseReturnValue]
    Task<Response<IReadOnlyList<KeyedResult<StockItem, GetStockItemAvailabilityResult>>>> GetStockItemsAvailabilityAsync(GetStockItemsAvailabilityRequest request);
    
    /// <summary>
    /// Each value is a nullable DateTimeOffset keyed by stock item and organizational unit, so
    /// callers must allow for a null date under any key.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<IList<KeyedResult<StockItemAndOrganizationalUnit, DateTimeOffset?>>>> GetStockItemsClosestStartOfNegativeAvailabilityAsync(GetStockItemsClosestStartOfNegativeAvailabilityRequest request);

    [MustUseReturnValue]
    Task<ResponseList<KeyedResult<StockItemAndOrganizationalUnit, StockItemInfo>>> GetStockItemsInfoInOrganizationalUnitAsync(GetStockItemsInfoInOrganizationalUnitRequest request);

    [MustUseReturnValue]
    Task<Response<IList<KeyedResult<StockItemAndLocation, LocationAvailability>>>> GetStockItemsInLocationAvailabilityAsync(GetStockItemsInLocationAvailabilityRequest request);
    
    [MustUseReturnValue]
    Task<Response<Unit>> MarkStockCostPriceAdjustmentAccountingHandledAsync(MarkStockCostPriceAdjustmentAccountingHandledCommand command);
    
    /// <summary>
    /// Yields Unit, so success or failure is known only from the awaited Response.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<Unit>>                                              SettleStockEntriesFinancialDateAsync(SettleStockEntriesFinancialDateCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> UpdateStockEntryAsync(UpdateStockEntryCommand command);
}
