using System;
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Serves as both the async and the sync client of the stock draft service. Every member posts
    /// its argument to a route built from "inventory", "stockDraft" and an action name, so each
    /// method pair must keep the same action name to reach the same server operation.
    /// </summary>
    internal class StockDraftApiServiceClient : WebClient<IStockDraftApiServiceAsyncClient>, IStockDraftApiServiceAsyncClient, IStockDraftApiServiceClient
    {
        public StockDraftApiServiceClient(WebClientConfiguration config, ILog<StockDraftApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Returns this instance because the class is its own async service; callers going through
        /// Service reach the same methods as direct callers.
        /// </summary>
        public override IStockDraftApiServiceAsyncClient Service => this;
    /// <summary>
        /// Adds location printing to Products.
        /// </summary>
        /// <returns>Returns Unit with list of errors if any occurred.</returns>
        public Task<Response<Unit>> AddLocationToProductsAsync(AddLocationToProductsCommand command)
        {
            // The async variants have no try/catch, so a transport or deserialization failure is
            // never logged here. It only surfaces as a faulted task when the caller awaits it.
            var task = _httpSender.PostAsync<Response<Unit>>(command, "inventory", "stockDraft", "addLocationToProducts");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Adds location printing to Products.
        /// </summary>
        /// <returns>Returns Unit with list of errors if any occurred.</returns>
        public Response<Unit> AddLocationToProducts(AddLocationToProductsCommand command)
        {
            // The same log-and-rethrow shape repeats in every sync method below; a change to it
            // should be made in all of them so sync failures are reported uniformly.
            try
            {
                // The sync variants catch every exception type, log its full text (message and
                // stack) as a warning, and rethrow. An error the service reports inside the
                // returned Response is not an exception, so it is returned without being logged.
                return _httpSender.Post<Response<Unit>>(command, "inventory", "stockDraft", "addLocationToProducts");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                // A bare throw rethrows the same exception object with its original stack trace;
                // "throw e" would reset the trace to this line.
                throw;
            }
        }
    /// <summary>
        /// Adds QualaraProductInstance to draft for further printing its deprecation Qualara.Reports and book instance deprecation journal entry.
        /// </summary>
        /// <returns>Returns Unit with Qualara.Contract.Error if any occurred.</returns>
        public Task<Response<Unit>> AddProductInstanceToDeprecationDraftAsync(AddProductInstanceToDeprecationDraftCommand command)
        {
            // The action segment "addProductInstanceToDeprecationDraft" is the only thing that
            // distinguishes this call from its neighbours; a typo here reaches a different or
            // unknown server route instead of failing to compile.
            var task = _httpSender.PostAsync<Response<Unit>>(command, "inventory", "stockDraft", "addProductInstanceToDeprecationDraft");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Adds QualaraProductInstance to draft for further printing its deprecation Qualara.Reports and book instance deprecation journal entry.
        /// </summary>
        /// <returns>Returns Unit with Qualara.Contract.Error if any occurred.</returns>
        public Response<Unit> AddProductInstanceToDeprecationDraft(AddProductInstanceToDeprecationDraftCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "inventory", "stockDraft", "addProductInstanceToDeprecationDraft");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
    /// <summary>
        /// Adds entities to shared deprecation draft for "stockDraft/addProductsToDeprecationStockDraft" request.
        /// </summary>
        public Task<Response<AddProductsToDeprecationStockDraftResult>> AddProductsToDeprecationStockDraftAsync(AddProductsToDeprecationStockDraftCommand command)
        {
            // The result type differs from the plain Unit responses, so the sync and async
            // variants must keep the same generic argument or the payload will not deserialize
            // into the expected shape.
            var task = _httpSender.PostAsync<Response<AddProductsToDeprecationStockDraftResult>>(command, "inventory", "stockDraft", "addProductsToDeprecationStockDraft");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Adds entities to shared deprecation draft for "stockDraft/addProductsToDeprecationStockDraft" request.
        /// </summary>
        public Response<AddProductsToDeprecationStockDraftResult> AddProductsToDeprecationStockDraft(AddProductsToDeprecationStockDraftCommand command)
        {
            try
            {
                return _httpSender.Post<Response<AddProductsToDeprecationStockDraftResult>>(command, "inventory", "stockDraft", "addProductsToDeprecationStockDraft");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
    /// <summary>
        /// Adds products count to shared draft for "stockDraft/addProductsToStockDraft" request.
        /// </summary>
        public Task<Response<Unit>> AddProductsToStockDraftAsync(AddProductsToStockDraftCommand command)
        {
            // The draft is named as shared in the summary, so concurrent callers may add to the
            // same draft; this client adds no locking or ordering of its own.
            var task = _httpSender.PostAsync<Response<Unit>>(command, "inventory", "stockDraft", "addProductsToStockDraft");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Adds products count to shared draft for "stockDraft/addProductsToStockDraft" request.
        /// </summary>
        public Response<Unit> AddProductsToStockDraft(AddProductsToStockDraftCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "inventory", "stockDraft", "addProductsToStockDraft");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
    /// <summary>
        /// Applies deprecated products price to QualaraProducts that were not changed their price after their latest availability change.
        /// </summary>
        /// <returns>Returns unit or Qualara.Contract.Error.</returns>
        public Task<Response<Unit>> ApplyDeprecateProductsPriceAsync(ApplyDeprecateProductsPriceCommand command)
        {
            // The price selection described in the summary is decided on the service; this client
            // only forwards the command.
            var task = _httpSender.PostAsync<Response<Unit>>(command, "inventory", "stockDraft", "applyDeprecateProductsPrice");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Applies deprecated products price to QualaraProducts that were not changed their price after their latest availability change.
        /// </summary>
        /// <returns>Returns unit or Qualara.Contract.Error.</returns>
        public Response<Unit> ApplyDeprecateProductsPrice(ApplyDeprecateProductsPriceCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "inventory", "stockDraft", "applyDeprecateProductsPrice");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
    
        /// <summary>
        /// Checks if draft has entries with shelf or non-default place
        /// </summary>
        public Task<Response<bool>> AreNonDefaultLocationsPresentInDraftAsync(AreNonDefaultLocationsPresentInDraftRequest request)
        {
            // Even this read-only check is sent as a POST with the request object as body, like
            // every other call in the class.
            var task = _httpSender.PostAsync<Response<bool>>(request, "inventory", "stockDraft", "areNonDefaultLocationsPresentInDraft");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Checks if draft has entries with shelf or non-default place
        /// </summary>
        public Response<bool> AreNonDefaultLocationsPresentInDraft(AreNonDefaultLocationsPresentInDraftRequest request)
        {
            try
            {
                return _httpSender.Post<Response<bool>>(request, "inventory", "stockDraft", "areNonDefaultLocationsPresentInDraft");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
    
    
    /// <summary>
        /// Creates book Qualara.QualaraBilling.QualaraDocuments for stock draft entries and books journal entries.
        /// </summary>
        public Task<Response<BookStockDraftEntriesResult>> BookStockDraftAsync(BookStockDraftCommand command)
        {
            // Booking the whole draft and booking chosen entries use separate actions but share
            // BookStockDraftEntriesResult as their payload type.
            var task = _httpSender.PostAsync<Response<BookStockDraftEntriesResult>>(command, "inventory", "stockDraft", "bookStockDraft");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Creates book Qualara.QualaraBilling.QualaraDocuments for stock draft entries and books journal entries.
        /// </summary>
        public Response<BookStockDraftEntriesResult> BookStockDraft(BookStockDraftCommand command)
        {
            try
            {
                return _httpSender.Post<Response<BookStockDraftEntriesResult>>(command, "inventory", "stockDraft", "bookStockDraft");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
    /// <summary>
        /// Creates book Qualara.QualaraBilling.QualaraDocuments for specified draft entries and books journal entries.
        /// </summary>
        public Task<Response<BookStockDraftEntriesResult>> BookStockDraftEntriesAsync(BookStockDraftEntriesCommand command)
        {
            // Only the entries named in the command are booked here, while bookStockDraft covers
            // the whole draft.
            var task = _httpSender.PostAsync<Response<BookStockDraftEntriesResult>>(command, "inventory", "stockDraft", "bookStockDraftEntries");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Creates book Qualara.QualaraBilling.QualaraDocuments for specified draft entries and books journal entries.
        /// </summary>
        public Response<BookStockDraftEntriesResult> BookStockDraftEntries(BookStockDraftEntriesCommand command)
        {
            try
            {
                return _httpSender.Post<Response<BookStockDraftEntriesResult>>(command, "inventory", "stockDraft", "bookStockDraftEntries");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
    
        /// <summary>
        /// Removes all entries from StockDraft with specified id.
        /// </summary>
        public Task<Response<Unit>> ClearStockDraftAsync(ClearStockDraftCommand command)
        {
            // Clearing keeps the draft itself and removes only its entries; deleteStockDraft
            // removes the draft as well.
            var task = _httpSender.PostAsync<Response<Unit>>(command, "inventory", "stockDraft", "clearStockDraft");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Removes all entries from StockDraft with specified id.
        /// </summary>
        public Response<Unit> ClearStockDraft(ClearStockDraftCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "inventory", "stockDraft", "clearStockDraft");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
    
        /// <summary>
        /// Creates new stockDraft from provided command.
        /// </summary>
        /// <returns>Returns id of created stock draft.</returns>
        public Task<Response<int>> CreateStockDraftAsync(CreateStockDraftCommand command)
        {
            // The id of the new draft comes back as the int inside Response; later commands that
            // need a draft id take it from here.
            var task = _httpSender.PostAsync<Response<int>>(command, "inventory", "stockDraft", "createStockDraft");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Creates new stockDraft from provided command.
        /// </summary>
        /// <returns>Returns id of created stock draft.</returns>
        public Response<int> CreateStockDraft(CreateStockDraftCommand command)
        {
            try
            {
                return _httpSender.Post<Response<int>>(command, "inventory", "stockDraft", "createStockDraft");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
    
        /// <summary>
        /// Removes stockDraft with all it's entries.
        /// </summary>
        public Task<Response<DeleteStockDraftResult>> DeleteStockDraftAsync(DeleteStockDraftCommand command)
        {
            // Unlike clearStockDraft this returns a DeleteStockDraftResult rather than Unit, so
            // the caller gets a payload back from deletion.
            var task = _httpSender.PostAsync<Response<DeleteStockDraftResult>>(command, "inventory", "stockDraft", "deleteStockDraft");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Removes stockDraft with all it's entries.
        /// </summary>
        public Response<DeleteStockDraftResult> DeleteStockDraft(DeleteStockDraftCommand command)
        {
            try
            {
                return _httpSender.Post<Response<DeleteStockDraftResult>>(command, "inventory", "stockDraft", "deleteStockDraft");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
    /// <summary>
        /// Gets requisition for stock operation that can be done only by workers.
        /// </summary>
        /// <returns>Returns requisition or Qualara.Contract.Error.</returns>
        public Task<Response<GetResult<AddProductsToDeprecationDraftWorkerRequisition>>> GetAddProductsToDeprecationDraftWorkerRequisitionAsync(GetAddProductsToDeprecationDraftWorkerRequisitionRequest request)
        {
            // The requisition is wrapped in GetResult, so the caller has to handle both a present
            // and an absent requisition besides an error in Response.
            var task = _httpSender.PostAsync<Response<GetResult<AddProductsToDeprecationDraftWorkerRequisition>>>(request, "inventory", "stockDraft", "getAddProductsToDeprecationDraftWorkerRequisition");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Gets requisition for stock operation that can be done only by workers.
        /// </summary>
        /// <returns>Returns requisition or Qualara.Contract.Error.</returns>
        public Response<GetResult<AddProductsToDeprecationDraftWorkerRequisition>> GetAddProductsToDeprecationDraftWorkerRequisition(GetAddProductsToDeprecationDraftWorkerRequisitionRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<AddProductsToDeprecationDraftWorkerRequisition>>>(request, "inventory", "stockDraft", "getAddProductsToDeprecationDraftWorkerRequisition");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
    
        /// <summary>
        /// Gets all stock draft descriptors according to specified filter.
        /// </summary>
        public Task<Response<IList<StockDraftDescriptor>>> GetAllStockDraftsDescriptorsAsync(GetAllStockDraftsDescriptorsRequest request)
        {
            // This returns an IList while getAllStockDraftsInfo returns an IReadOnlyList; the two
            // generic arguments must stay as declared to match the interface signatures.
            var task = _httpSender.PostAsync<Response<IList<StockDraftDescriptor>>>(request, "inventory", "stockDraft", "getAllStockDraftsDescriptors");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Gets all stock draft descriptors according to specified filter.
        /// </summary>
        public Response<IList<StockDraftDescriptor>> GetAllStockDraftsDescriptors(GetAllStockDraftsDescriptorsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<StockDraftDescriptor>>>(request, "inventory", "stockDraft", "getAllStockDraftsDescriptors");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
    
        /// <summary>
        /// Gets all stock draft info according to specified filter.
        /// </summary>
        public Task<Response<IReadOnlyList<StockDraftInfo>>> GetAllStockDraftsInfoAsync(GetAllStockDraftsInfoRequest request)
        {
            var task = _httpSender.PostAsync<Response<IReadOnlyList<StockDraftInfo>>>(request, "inventory", "stockDraft", "getAllStockDraftsInfo");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Gets all stock draft info according to specified filter.
        /// </summary>
        public Response<IReadOnlyList<StockDraftInfo>> GetAllStockDraftsInfo(GetAllStockDraftsInfoRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IReadOnlyList<StockDraftInfo>>>(request, "inventory", "stockDraft", "getAllStockDraftsInfo");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
    
        /// <summary>
        /// Gets next stock draft appendix number.
        /// </summary>
        public Task<Response<int>> GetNextStockDraftAppendixNumberAsync(GetNextStockDraftAppendixNumberRequest request)
        {
            // The next appendix number is computed by the service at the time of the call; two
            // callers asking at once are not coordinated by this client.
            var task = _httpSender.PostAsync<Response<int>>(request, "inventory", "stockDraft", "getNextStockDraftAppendixNumber");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Gets next stock draft appendix number.
        /// </summary>
        public Response<int> GetNextStockDraftAppendixNumber(GetNextStockDraftAppendixNumberRequest request)
        {
            try
            {
                return _httpSender.Post<Response<int>>(request, "inventory", "stockDraft", "getNextStockDraftAppendixNumber");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
    /// <summary>
        /// Gets requisition for stock operation that can be done only by workers.
        /// </summary>
        /// <returns>Returns requisition or Qualara.Contract.Error.</returns>
        public Task<Response<GetResult<StockBookingOperationRequisition>>> GetPendingStockDraftBookingRequisitionAsync(GetPendingStockDraftBookingRequisitionRequest request)
        {
            // The result is optional through GetResult, so a missing pending booking requisition
            // is a normal outcome and not an exception.
            var task = _httpSender.PostAsync<Response<GetResult<StockBookingOperationRequisition>>>(request, "inventory", "stockDraft", "getPendingStockDraftBookingRequisition");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Gets requisition for stock operation that can be done only by workers.
        /// </summary>
        /// <returns>Returns requisition or Qualara.Contract.Error.</returns>
        public Response<GetResult<StockBookingOperationRequisition>> GetPendingStockDraftBookingRequisition(GetPendingStockDraftBookingRequisitionRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<StockBookingOperationRequisition>>>(request, "inventory", "stockDraft", "getPendingStockDraftBookingRequisition");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
    
        /// <summary>
        /// Requests requisition for resetting stock product prices.
        /// </summary>
        public Task<Response<GetResult<ResetStockCostPriceRequisition>>> GetResetCostPriceRequisitionAsync(GetResetCostPriceRequisitionRequest request)
        {
            // The reset requisition is fetched separately from the reset commands below, which
            // return ResetCostPriceResult.
            var task = _httpSender.PostAsync<Response<GetResult<ResetStockCostPriceRequisition>>>(request, "inventory", "stockDraft", "getResetCostPriceRequisition");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Requests requisition for resetting stock product prices.
        /// </summary>
        public Response<GetResult<ResetStockCostPriceRequisition>> GetResetCostPriceRequisition(GetResetCostPriceRequisitionRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<ResetStockCostPriceRequisition>>>(request, "inventory", "stockDraft", "getResetCostPriceRequisition");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
    
        /// <summary>
        /// Requests entries count for reset stock price.
        /// </summary>
        public Task<Response<int>> GetResetStockCostPricesEntriesCountAsync(GetResetStockCostPricesEntriesCountRequest request)
        {
            // The entry count for a cost price reset comes back as a plain int, not wrapped in
            // GetResult.
            var task = _httpSender.PostAsync<Response<int>>(request, "inventory", "stockDraft", "getResetStockCostPricesEntriesCount");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Requests entries count for reset stock price.
        /// </summary>
        public Response<int> GetResetStockCostPricesEntriesCount(GetResetStockCostPricesEntriesCountRequest request)
        {
            try
            {
                return _httpSender.Post<Response<int>>(request, "inventory", "stockDraft", "getResetStockCostPricesEntriesCount");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
    /// <summary>
        /// Gets stock book operation state by supplied operation id.
        /// </summary>
        /// <returns>Optional state, or nothing if operation id is not found.</returns>
        public Task<Response<GetResult<StockBookingOperationState>>> GetStockBookingOperationStateAsync(GetStockBookingOperationStateRequest request)
        {
            // An unknown operation id yields an empty GetResult rather than a thrown exception,
            // per the summary, so the sync variant logs nothing in that case.
            var task = _httpSender.PostAsync<Response<GetResult<StockBookingOperationState>>>(request, "inventory", "stockDraft", "getStockBookingOperationState");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Gets stock book operation state by supplied operation id.
        /// </summary>
        /// <returns>Optional state, or nothing if operation id is not found.</returns>
        public Response<GetResult<StockBookingOperationState>> GetStockBookingOperationState(GetStockBookingOperationStateRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<StockBookingOperationState>>>(request, "inventory", "stockDraft", "getStockBookingOperationState");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
    
        /// <summary>
        /// Gets stock draft.
        /// </summary>
        public Task<Response<GetResult<StockDraft>>> GetStockDraftAsync(GetStockDraftRequest request)
        {
            // Both lookups, by request and by number, return GetResult<StockDraft>, so an absent
            // draft must be checked through GetResult in either case.
            var task = _httpSender.PostAsync<Response<GetResult<StockDraft>>>(request, "inventory", "stockDraft", "getStockDraft");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Gets stock draft.
        /// </summary>
        public Response<GetResult<StockDraft>> GetStockDraft(GetStockDraftRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<StockDraft>>>(request, "inventory", "stockDraft", "getStockDraft");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
    
        /// <summary>
        /// Gets audit logs of stock draft entries and stock draft documents of stock draft and returns page result with requested page.
        /// </summary>
        public Task<Response<GetAuditLogPageResult>> GetStockDraftAuditLogsPageAsync(GetStockDraftAuditLogsPageRequest request)
        {
            // Paging is carried inside the request object; this client passes it through without
            // checking page bounds.
            var task = _httpSender.PostAsync<Response<GetAuditLogPageResult>>(request, "inventory", "stockDraft", "getStockDraftAuditLogsPage");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Gets audit logs of stock draft entries and stock draft documents of stock draft and returns page result with requested page.
        /// </summary>
        public Response<GetAuditLogPageResult> GetStockDraftAuditLogsPage(GetStockDraftAuditLogsPageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetAuditLogPageResult>>(request, "inventory", "stockDraft", "getStockDraftAuditLogsPage");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
    
        /// <summary>
        /// Gets stock draft by its number (assigned after booking).
        /// </summary>
        public Task<Response<GetResult<StockDraft>>> GetStockDraftByNumberAsync(GetStockDraftByNumberRequest request)
        {
            // A draft gets its number only after booking, per the summary, so looking up an
            // unbooked draft by number is expected to give an empty result.
            var task = _httpSender.PostAsync<Response<GetResult<StockDraft>>>(request, "inventory", "stockDraft", "getStockDraftByNumber");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Gets stock draft by its number (assigned after booking).
        /// </summary>
        public Response<GetResult<StockDraft>> GetStockDraftByNumber(GetStockDraftByNumberRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<StockDraft>>>(request, "inventory", "stockDraft", "getStockDraftByNumber");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
    
        /// <summary>
        /// Gets number of stock entries to be booked.
        /// </summary>
        public Task<Response<int>> GetStockDraftEntriesToBookCountAsync(GetStockDraftEntriesToBookCountRequest request)
        {
            // The count of entries to book comes back as a plain int.
            var task = _httpSender.PostAsync<Response<int>>(request, "inventory", "stockDraft", "getStockDraftEntriesToBookCount");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Gets number of stock entries to be booked.
        /// </summary>
        public Response<int> GetStockDraftEntriesToBookCount(GetStockDraftEntriesToBookCountRequest request)
        {
            try
            {
                return _httpSender.Post<Response<int>>(request, "inventory", "stockDraft", "getStockDraftEntriesToBookCount");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
    
        /// <summary>
        /// Gets stock draft descriptors and returns page result with requested page.
        /// </summary>
        public Task<Response<StockDraftPageResult>> GetStockDraftPageAsync(GetStockDraftPageRequest request)
        {
            // The page result type here is StockDraftPageResult, distinct from the audit log page
            // result above.
            var task = _httpSender.PostAsync<Response<StockDraftPageResult>>(request, "inventory", "stockDraft", "getStockDraftPage");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Gets stock draft descriptors and returns page result with requested page.
        /// </summary>
        public Response<StockDraftPageResult> GetStockDraftPage(GetStockDraftPageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<StockDraftPageResult>>(request, "inventory", "stockDraft", "getStockDraftPage");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
    
        /// <summary>
        /// Gets usage records of stockDraft with supplied ID. Can be QualaraDocuments like outbound, inbound, inventory.
        /// </summary>
        /// <returns>Usage records or Qualara.Contract.Error.</returns>
        public Task<Response<GetResult<EntityUsage<StockDraftUsageKind>>>> GetStockDraftUsageAsync(GetStockDraftUsageRequest request)
        {
            // Usage records come wrapped in GetResult, so an absent result has to be handled
            // separately from an error carried in Response.
            var task = _httpSender.PostAsync<Response<GetResult<EntityUsage<StockDraftUsageKind>>>>(request, "inventory", "stockDraft", "getStockDraftUsage");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Gets usage records of stockDraft with supplied ID. Can be QualaraDocuments like outbound, inbound, inventory.
        /// </summary>
        /// <returns>Usage records or Qualara.Contract.Error.</returns>
        public Response<GetResult<EntityUsage<StockDraftUsageKind>>> GetStockDraftUsage(GetStockDraftUsageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<EntityUsage<StockDraftUsageKind>>>>(request, "inventory", "stockDraft", "getStockDraftUsage");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
    
        /// <summary>
        /// Merges two products in stock with the same barcode.
        /// </summary>
        public Task<Response<Unit>> MergeStockDraftAsync(MergeStockDraftCommand command)
        {
            // The merge rule described in the summary is enforced by the service; this client
            // forwards the command unchanged.
            var task = _httpSender.PostAsync<Response<Unit>>(command, "inventory", "stockDraft", "mergeStockDraft");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Merges two products in stock with the same barcode.
        /// </summary>
        public Response<Unit> MergeStockDraft(MergeStockDraftCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "inventory", "stockDraft", "mergeStockDraft");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
    /// <summary>
        /// Starts task that recalculate dispatch cost price that was updated after booking document.
        /// </summary>
        public Task<Response<Unit>> RecalculateDraftEntriesDispatchCostPriceAsync(RecalculateDraftEntriesDispatchCostPriceCommand command)
        {
            // The summary says this starts a task, so the response can return before the
            // recalculation itself has finished.
            var task = _httpSender.PostAsync<Response<Unit>>(command, "inventory", "stockDraft", "recalculateDraftEntriesDispatchCostPrice");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Starts task that recalculate dispatch cost price that was updated after booking document.
        /// </summary>
        public Response<Unit> RecalculateDraftEntriesDispatchCostPrice(RecalculateDraftEntriesDispatchCostPriceCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "inventory", "stockDraft", "recalculateDraftEntriesDispatchCostPrice");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
    
        /// <summary>
        /// Removes appendix from specified stockDraft.
        /// </summary>
        /// <returns>Returns unit result.</returns>
        public Task<Response<Unit>> RemoveAppendixFromStockDraftAsync(RemoveAppendixFromStockDraftCommand command)
        {
            // Removing an appendix returns Unit, so success carries no payload beyond what
            // Response holds.
            var task = _httpSender.PostAsync<Response<Unit>>(command, "inventory", "stockDraft", "removeAppendixFromStockDraft");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Removes appendix from specified stockDraft.
        /// </summary>
        /// <returns>Returns unit result.</returns>
        public Response<Unit> RemoveAppendixFromStockDraft(RemoveAppendixFromStockDraftCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "inventory", "stockDraft", "removeAppendixFromStockDraft");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
    /// <summary>
        /// Requests resetting stock product prices to average price.
        /// </summary>
        public Task<Response<ResetCostPriceResult>> ResetStockCostPricesToAverageAsync(ResetStockCostPricesToAverageCommand command)
        {
            // The four cost price reset actions share ResetCostPriceResult and differ only in the
            // action segment and command type, so the segment is what selects the pricing rule.
            var task = _httpSender.PostAsync<Response<ResetCostPriceResult>>(command, "inventory", "stockDraft", "resetStockCostPricesToAverage");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Requests resetting stock product prices to average price.
        /// </summary>
        public Response<ResetCostPriceResult> ResetStockCostPricesToAverage(ResetStockCostPricesToAverageCommand command)
        {
            try
            {
                return _httpSender.Post<Response<ResetCostPriceResult>>(command, "inventory", "stockDraft", "resetStockCostPricesToAverage");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
    
        /// <summary>
        /// Requests resetting stock product prices to average price.
        /// </summary>
        public Task<Response<ResetCostPriceResult>> ResetStockCostPricesToAverageAvailabilityAsync(ResetStockCostPricesToAverageAvailabilityCommand command)
        {
            // This action shares the summary of resetStockCostPricesToAverage but posts to a
            // separate route with its own command type.
            var task = _httpSender.PostAsync<Response<ResetCostPriceResult>>(command, "inventory", "stockDraft", "resetStockCostPricesToAverageAvailability");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Requests resetting stock product prices to average price.
        /// </summary>
        public Response<ResetCostPriceResult> ResetStockCostPricesToAverageAvailability(ResetStockCostPricesToAverageAvailabilityCommand command)
        {
            try
            {
                return _httpSender.Post<Response<ResetCostPriceResult>>(command, "inventory", "stockDraft", "resetStockCostPricesToAverageAvailability");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
    
        /// <summary>
        /// Requests resetting stock product prices to default price.
        /// </summary>
        public Task<Response<ResetCostPriceResult>> ResetStockCostPricesToDefaultAsync(ResetStockCostPricesToDefaultCommand command)
        {
            var task = _httpSender.PostAsync<Response<ResetCostPriceResult>>(command, "inventory", "stockDraft", "resetStockCostPricesToDefault");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Requests resetting stock product prices to default price.
        /// </summary>
        public Response<ResetCostPriceResult> ResetStockCostPricesToDefault(ResetStockCostPricesToDefaultCommand command)
        {
            try
            {
                return _httpSender.Post<Response<ResetCostPriceResult>>(command, "inventory", "stockDraft", "resetStockCostPricesToDefault");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
    
        /// <summary>
        /// Requests resetting stock product prices to latest purchase price.
        /// </summary>
        public Task<Response<ResetCostPriceResult>> ResetStockCostPricesToLatestPurchaseAsync(ResetStockCostPricesToLatestPurchaseCommand command)
        {
            var task = _httpSender.PostAsync<Response<ResetCostPriceResult>>(command, "inventory", "stockDraft", "resetStockCostPricesToLatestPurchase");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Requests resetting stock product prices to latest purchase price.
        /// </summary>
        public Response<ResetCostPriceResult> ResetStockCostPricesToLatestPurchase(ResetStockCostPricesToLatestPurchaseCommand command)
        {
            try
            {
                return _httpSender.Post<Response<ResetCostPriceResult>>(command, "inventory", "stockDraft", "resetStockCostPricesToLatestPurchase");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
    /// <summary>
        /// Removes stockDraft's `electronic` or `user` location barcodes and print years changes.
        /// </summary>
        /// <returns>Returns unit or Qualara.Contract.Error.</returns>
        public Task<Response<Unit>> UpdateStockDraftAsync(UpdateStockDraftCommand command)
        {
            // The update returns Unit, so the caller must read Response itself to tell success
            // from a reported error.
            var task = _httpSender.PostAsync<Response<Unit>>(command, "inventory", "stockDraft", "updateStockDraft");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Removes stockDraft's `electronic` or `user` location barcodes and print years changes.
        /// </summary>
        /// <returns>Returns unit or Qualara.Contract.Error.</returns>
        public Response<Unit> UpdateStockDraft(UpdateStockDraftCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "inventory", "stockDraft", "updateStockDraft");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
    /// <summary>
        /// Validates stock draft entries
        /// </summary>
        public Task<Response<StockDraftEntriesValidationResult>> ValidateStockDraftEntriesAsync(ValidateStockDraftEntriesCommand command)
        {
            // Validation is posted as a command and returns a StockDraftEntriesValidationResult;
            // this client does not act on the result.
            var task = _httpSender.PostAsync<Response<StockDraftEntriesValidationResult>>(command, "inventory", "stockDraft", "validateStockDraftEntries");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Validates stock draft entries
        /// </summary>
        public Response<StockDraftEntriesValidationResult> ValidateStockDraftEntries(ValidateStockDraftEntriesCommand command)
        {
            try
            {
                return _httpSender.Post<Response<StockDraftEntriesValidationResult>>(command, "inventory", "stockDraft", "validateStockDraftEntries");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
    }
}
