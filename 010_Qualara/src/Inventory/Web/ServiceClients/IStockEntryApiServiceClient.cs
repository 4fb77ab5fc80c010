/*
 * Declares the synchronous client contract for stock entries. It covers creating, updating and
 * deleting them, reading them singly, by id, by appendix or by external reference, and querying
 * product and stock item availability, cost price adjustments and settlement dates. Each method
 * takes one Command for changes or one Request for the Get and Check queries, and returns a
 * Response wrapper marked MustUseReturnValue. IStockEntryApiServiceAsyncClient inherits this
 * interface and mirrors every method here with an Async twin, so keeping the two in step means
 * editing both.
 */
using System;
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients;

public interface IStockEntryApiServiceClient
{
    [MustUseReturnValue]
    Response<CheckStockCostPriceAdjustmentsHandledInAccountingResult> CheckStockCostPriceAdjustmentsHandledInAccounting(CheckStockCostPriceAdjustmentsHandledInAccountingRequest request);
    [MustUseReturnValue]
    Response<int> CreateInstanceCostPriceAdjustment(CreateInstanceCostPriceAdjustmentCommand command);
    [MustUseReturnValue]
    Response<int> CreateStockEntry(CreateStockEntryCommand command);
    /// <summary>
    /// Returns a result type specific to appendix deletion; DeleteStockEntries returns Unit and
    /// DeleteStockEntry a DeleteResultCode, so the three deletes report outcomes differently.
    /// </summary>
    [MustUseReturnValue]
    Response<DeleteAppendixStockEntriesResult> DeleteAppendixStockEntries(DeleteAppendixStockEntriesCommand command);
    [MustUseReturnValue]
    Response<Unit> DeleteStockEntries(DeleteStockEntriesCommand command);
    [MustUseReturnValue]
    Response<DeleteResultCode> DeleteStockEntry(DeleteStockEntryCommand command);

    [MustUseReturnValue]
    Response<AggregatedInventoryEntryPagedResult> GetAggregatedInventoryEntryPage(GetAggregatedInventoryEntryPageRequest request);
    
    [MustUseReturnValue]
    Response<IList<StockAppendixSource>> GetDeliveredSources(GetDeliveredSourcesRequest request);
    
    /// <summary>
    /// Wraps the date in GetResult inside the Response, so the caller unpacks both layers before
    /// using the DateTimeOffset.
    /// </summary>
    [MustUseReturnValue]
    Response<GetResult<DateTimeOffset>> GetLastSettlementStockDate(GetLastSettlementStockDateRequest request);
    
    [MustUseReturnValue]
    Response<GetProductAvailabilityResult> GetProductAvailability(GetProductAvailabilityRequest request);

    [MustUseReturnValue]
    Response<GetProductsAvailabilityPageResult> GetProductAvailabilityPage(GetProductAvailabilityPageRequest request);
    
    [MustUseReturnValue]
    Response<GetResult<ProductInstancesCandidatesInfo>> GetProductInstancesCandidatesInfo(GetProductInstancesCandidatesInfoRequest request);

    /// <summary>
    /// Pairs each GetProductAvailabilityResult with its StockItem through KeyedResult in a mutable
    /// List, unlike the IReadOnlyList that GetStockItemsAvailability returns.
    /// </summary>
    [MustUseReturnValue]
    Response<List<KeyedResult<StockItem,GetProductAvailabilityResult>>> GetProductsAvailability(GetProductsAvailabilityRequest request);

    [MustUseReturnValue]
    Response<GetProductsAvailabilitySummaryResult> GetProductsAvailabilitySummary(GetProductsAvailabilitySummaryRequest request);
    [MustUseReturnValue]
    Response<IReadOnlyList<ProductCurrentAvailabilityResult>>   GetProductsCurrentAvailability(GetProductsCurrentAvailabilityRequest request);
    
    [MustUseReturnValue]
    Response<IList<KeyedResult<int, StockEntry>>>               GetStockEntriesByIds(GetStockEntriesByIdsRequest request);
    /// <summary>
    /// Each key is an int and each value a whole list of StockEntry, so one key maps to many
    /// entries rather than one.
    /// </summary>
    [MustUseReturnValue]
    Response<IList<KeyedResult<int, IList<StockEntry>>>>       GetStockEntriesForAppendixes(GetStockEntriesForAppendixesRequest request);
    [MustUseReturnValue]
    Response<IList<KeyedResult<ExternalStockEntryReference, StockEntry>>> GetStockEntriesForExternalReferences(GetStockEntriesForExternalReferencesRequest request);

    [MustUseReturnValue]
    Response<List<StockCountsForProduct>>                       GetStockEntriesStockCountsForProduct(GetStockEntriesStockCountsForProductRequest request);
    [MustUseReturnValue]
    Response<GetResult<StockEntry>> GetStockEntry(GetStockEntryRequest request);
    
    [MustUseReturnValue]
    Response<StockEntryActualAvailability> GetStockEntryActualAvailability(GetStockEntryActualAvailabilityRequest request);

    [MustUseReturnValue]
    Response<StockEntryPagedResult> GetStockEntryPage(GetStockEntryPageRequest request);
    
    [MustUseReturnValue]
    Response<IList<LocationAndAvailability>>             GetStockItemAvailabilityInLocations(GetStockItemAvailabilityInLocationsRequest request);

    /// <summary>
    /// Returns ResponseList rather than a Response wrapping a list, as
    /// GetStockItemsInfoInOrganizationalUnit also does, so callers handle these two through
    /// ResponseList's own members.
    /// </summary>
    [MustUseReturnValue]
    ResponseList<KeyedResult<StockItem, StockItemInfo>> GetStockItemInfos(GetStockItemInfosRequest request);

    [MustUseReturnValue]
    Response<IReadOnlyList<KeyedResult<StockItem, GetStockItemAvailabilityResult>>> GetStockItemsAvailability(GetStockItemsAvailabilityRequest request);

    /// <summary>
    /// Values are nullable dates keyed by StockItemAndOrganizationalUnit, so callers must allow for
    /// a null date under any key.
    /// </summary>
    [MustUseReturnValue]
    Response<IList<KeyedResult<StockItemAndOrganizationalUnit, DateTimeOffset?>>> GetStockItemsClosestStartOfNegativeAvailability(GetStockItemsClosestStartOfNegativeAvailabilityRequest request);

    [MustUseReturnValue]
    ResponseList<KeyedResult<StockItemAndOrganizationalUnit, StockItemInfo>> GetStockItemsInfoInOrganizationalUnit(GetStockItemsInfoInOrganizationalUnitRequest request);

    [MustUseReturnValue]
    Response<IList<KeyedResult<StockItemAndLocation, LocationAvailability>>> GetStockItemsInLocationAvailability(GetStockItemsInLocationAvailabilityRequest request);
    
    [MustUseReturnValue]
    Response<Unit> MarkStockCostPriceAdjustmentAccountingHandled(MarkStockCostPriceAdjustmentAccountingHandledCommand command);
    
    /// <summary>
    /// Like UpdateStockEntry and MarkStockCostPriceAdjustmentAccountingHandled, returns Unit, so
    /// the Response alone tells whether the command went through.
    /// </summary>
    [MustUseReturnValue]
    Response<Unit> SettleStockEntriesFinancialDate(SettleStockEntriesFinancialDateCommand command);

    [MustUseReturnValue]
    Response<Unit> UpdateStockEntry(UpdateStockEntryCommand command);
}
