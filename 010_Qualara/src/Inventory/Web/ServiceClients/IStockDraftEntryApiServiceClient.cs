/*
 * Declares the synchronous client contract for stock draft entries: creating, reading, paging,
 * updating and removing them, plus reservation, reset-of-not-counted and financial-date actions.
 * Each method takes a single argument, a Command for operations that change state and a Request
 * for the Get and Check queries. Each one hands its outcome back inside a Response and is marked
 * MustUseReturnValue, so that wrapper is meant to be read rather than dropped. Callers pick a
 * method and unpack its Response; the interface itself fixes no order between calls.
 */
using System;
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients;

public interface IStockDraftEntryApiServiceClient
{
    /// <summary>
    /// Returns Response of Unit, as the other commands here without a payload do, so the Response
    /// itself is the only thing to check.
    /// </summary>
    [MustUseReturnValue]
    Response<Unit> AddReservationsToStockDraft(AddReservationsToStockDraftCommand command);
    [MustUseReturnValue]
    Response<CheckAllBookingRequisitionsProcessedResult> CheckAllBookingRequisitionsProcessed(CheckAllBookingRequisitionsProcessedRequest request);
    [MustUseReturnValue]
    Response<CreateStockAppendixWithDraftEntriesResult> CreateStockAppendixWithDraftEntries(CreateStockAppendixWithDraftEntriesCommand command);
    [MustUseReturnValue]
    Response<CreateStockDraftEntriesResult> CreateStockDraftEntries(CreateStockDraftEntriesCommand command);
    /// <summary>
    /// Returns a StockDraftEntryReference for the one created entry, while the batch
    /// CreateStockDraftEntries returns its own result type instead.
    /// </summary>
    [MustUseReturnValue]
    Response<StockDraftEntryReference> CreateStockDraftEntry(CreateStockDraftEntryCommand command);
    [MustUseReturnValue]
    Response<GetAppendixPageByBookingOperationPageResult> GetAppendixPageByBookingOperation(GetAppendixPageByBookingOperationRequest request);

    [MustUseReturnValue]
    Response<DateTimeOffset> GetProductsToResetDate(GetProductsToResetDateRequest request);
    
    [MustUseReturnValue]
    Response<GetProductsToResetPageResult> GetProductsToResetPage(GetProductsToResetPageRequest request);
    
    [MustUseReturnValue]
    Response<GetReservationsPageResult> GetReservationsPage(GetReservationsPageRequest request);
    
    /// <summary>
    /// The requisition comes wrapped in GetResult inside the Response, so callers unwrap two
    /// layers, as with GetStockDraftEntry.
    /// </summary>
    [MustUseReturnValue]
    Response<GetResult<ResetNotCountedRequisition>> GetResetNotCountedRequisition(GetResetNotCountedRequisitionRequest request);
    [MustUseReturnValue]
    Response<List<StockDraftEntry>> GetStockDraftEntries(GetStockDraftEntriesRequest request);
    /// <summary>
    /// Pairs each returned entry with an int key through KeyedResult, letting callers match every
    /// entry to a requested id by its key.
    /// </summary>
    [MustUseReturnValue]
    Response<IList<KeyedResult<int,StockDraftEntry>>> GetStockDraftEntriesByIds(GetStockDraftEntriesByIdsRequest request);
    [MustUseReturnValue]
    Response<GetStockDraftEntriesCountedInfoResult> GetStockDraftEntriesCountedInfo(GetStockDraftEntriesCountedInfoRequest request);
    [MustUseReturnValue]
    Response<GetStockDraftEntriesOriginalStockDatesResult> GetStockDraftEntriesOriginalStockDates(GetStockDraftEntriesOriginalStockDatesRequest request);
    [MustUseReturnValue]
    Response<GetStockDraftEntriesPageResult> GetStockDraftEntriesPage(GetStockDraftEntriesPageRequest request);
    [MustUseReturnValue]
    Response<GetResult<StockDraftEntry>> GetStockDraftEntry(GetStockDraftEntryRequest request);
    [MustUseReturnValue]
    Response<GetStockDraftEntryInfoPageResult> GetStockDraftEntryInfoPage(GetStockDraftEntryInfoPageRequest request);
    [MustUseReturnValue]
    Response<Unit> MakeStockDraftEntryMutable(MakeStockDraftEntryMutableCommand command);
    [MustUseReturnValue]
    Response<Unit> RemoveStockDraftEntries(RemoveStockDraftEntriesCommand command);
    [MustUseReturnValue]
    Response<ResetNotCountedResult> ResetNotCountedProducts(ResetNotCountedProductsCommand command);
    [MustUseReturnValue]
    Response<Unit> SetStockFinancialDate(SetStockFinancialDateCommand command);
    [MustUseReturnValue]
    Response<Unit> UpdateStockDraftEntry(UpdateStockDraftEntryCommand command);
    /// <summary>
    /// Like GetStockDraftEntriesByIds, returns one keyed price-update result per int key, so a
    /// caller can tell which entry each outcome belongs to.
    /// </summary>
    [MustUseReturnValue]
    Response<List<KeyedResult<int,StockDraftEntryPriceUpdateResult>>> UpdateStockDraftEntryPrices(UpdateStockDraftEntryPricesCommand command);
}
