/*
 * Exposes each remote stock draft entry operation as a pair of client methods, one returning a
 * task and one blocking until the reply arrives. Every method passes its single request or command
 * object to the inherited HTTP sender as a POST, naming the fixed segments "inventory" and
 * "stockDraftEntry" plus an operation name. Each method gets back a Response wrapper of its own
 * result type. The blocking variants add one behaviour: they log any exception at warning level
 * and rethrow it unchanged. The class keeps no state between calls beyond what it hands to its
 * base class, so the methods can be called in any order.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    using System.Collections.Generic;
    using System.Threading.Tasks;

    using Qualara.Core.Contract.Api.Response;
    using Qualara.Core.Contract.Api.Response.Result;
    using Qualara.Core.Contract.Logging;
    using Qualara.Core.Contract.WebClient;

    /// <summary>
    /// Implements the asynchronous and blocking client interfaces on one object, and passes the
    /// asynchronous interface as the base class's type argument so that Service can return this
    /// same instance.
    /// </summary>
    internal class StockDraftEntryApiServiceClient : WebClient<IStockDraftEntryApiServiceAsyncClient>, IStockDraftEntryApiServiceAsyncClient, IStockDraftEntryApiServiceClient
    {
        /// <summary>
        /// Does nothing of its own: the base constructor receives all three dependencies. The
        /// _httpSender and _log used by every method below are inherited members, not fields
        /// declared here.
        /// </summary>
        public StockDraftEntryApiServiceClient(WebClientConfiguration config, ILog<StockDraftEntryApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Returns the instance itself, so a caller reaching the client through Service uses the
        /// same object and the same sender as a caller holding it directly; no wrapper or second
        /// client is built.
        /// </summary>
        public override IStockDraftEntryApiServiceAsyncClient Service { get { return this; } }

        /// <summary>
        /// The asynchronous variants have no try/catch, so this class does not log their failures.
        /// An error reaches the caller through the returned task, or straight from this call if the
        /// sender throws before it produces a task.
        /// </summary>
        public Task<Response<Unit>> AddReservationsToStockDraftAsync(AddReservationsToStockDraftCommand command)
        {
            // The last argument is the operation name. It must match the literal in the blocking
            // twin below, because both methods of a pair are meant to reach one operation and
            // nothing in the code ties the two strings together.
            var task = _httpSender.PostAsync<Response<Unit>>(command, "inventory", "stockDraftEntry", "addReservationsToStockDraft");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocks the calling thread until the sender returns. A Unit payload means the Response
        /// carries nothing beyond what the wrapper itself holds.
        /// </summary>
        public Response<Unit> AddReservationsToStockDraft(AddReservationsToStockDraftCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "inventory", "stockDraftEntry", "addReservationsToStockDraft");
            }
            catch(System.Exception ex)
            {
                // An exception's ToString includes its type, message, stack trace and any inner
                // exceptions, so the warning records the whole failure rather than only the
                // message.
                _log.Warn(ex.ToString());
                // A bare throw rethrows the same exception object with its original stack trace.
                // Logging here therefore neither swallows nor wraps the error, and callers see
                // exactly what the sender raised.
                throw;
            }
        }

        /// <summary>
        /// Although this is a query, it goes through PostAsync like every command in this class; no
        /// operation here uses another HTTP method.
        /// </summary>
        public Task<Response<CheckAllBookingRequisitionsProcessedResult>> CheckAllBookingRequisitionsProcessedAsync(CheckAllBookingRequisitionsProcessedRequest request)
        {
            var task = _httpSender.PostAsync<Response<CheckAllBookingRequisitionsProcessedResult>>(request, "inventory", "stockDraftEntry", "checkAllBookingRequisitionsProcessed");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Uses the same log-and-rethrow pattern as every blocking method here. A failure is
        /// written to this class's log once and still propagates, so a caller that also logs will
        /// record it a second time.
        /// </summary>
        public Response<CheckAllBookingRequisitionsProcessedResult> CheckAllBookingRequisitionsProcessed(CheckAllBookingRequisitionsProcessedRequest request)
        {
            try
            {
                return _httpSender.Post<Response<CheckAllBookingRequisitionsProcessedResult>>(request, "inventory", "stockDraftEntry", "checkAllBookingRequisitionsProcessed");
            }
            catch(System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Unlike the Unit-returning commands, this one yields a dedicated result type, so the
        /// caller reads the outcome from the Response payload.
        /// </summary>
        public Task<Response<CreateStockAppendixWithDraftEntriesResult>> CreateStockAppendixWithDraftEntriesAsync(CreateStockAppendixWithDraftEntriesCommand command)
        {
            var task = _httpSender.PostAsync<Response<CreateStockAppendixWithDraftEntriesResult>>(command, "inventory", "stockDraftEntry", "createStockAppendixWithDraftEntries");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Sends the same command object as the asynchronous variant to the same operation name, so
        /// switching between the two changes only how the caller waits, not what is sent.
        /// </summary>
        public Response<CreateStockAppendixWithDraftEntriesResult> CreateStockAppendixWithDraftEntries(CreateStockAppendixWithDraftEntriesCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CreateStockAppendixWithDraftEntriesResult>>(command, "inventory", "stockDraftEntry", "createStockAppendixWithDraftEntries");
            }
            catch(System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The operation name "createStockDraftEntries" differs from "createStockDraftEntry" used
        /// below by one letter. A typo in either literal would route the call to the other
        /// operation name.
        /// </summary>
        public Task<Response<CreateStockDraftEntriesResult>> CreateStockDraftEntriesAsync(CreateStockDraftEntriesCommand command)
        {
            var task = _httpSender.PostAsync<Response<CreateStockDraftEntriesResult>>(command, "inventory", "stockDraftEntry", "createStockDraftEntries");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking form of the plural create, returning a CreateStockDraftEntriesResult rather
        /// than the StockDraftEntryReference that the single create returns.
        /// </summary>
        public Response<CreateStockDraftEntriesResult> CreateStockDraftEntries(CreateStockDraftEntriesCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CreateStockDraftEntriesResult>>(command, "inventory", "stockDraftEntry", "createStockDraftEntries");
            }
            catch(System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The payload is a StockDraftEntryReference, a type distinct from the StockDraftEntry
        /// returned by the queries below, so the reply is not the same object those queries
        /// produce.
        /// </summary>
        public Task<Response<StockDraftEntryReference>> CreateStockDraftEntryAsync(CreateStockDraftEntryCommand command)
        {
            var task = _httpSender.PostAsync<Response<StockDraftEntryReference>>(command, "inventory", "stockDraftEntry", "createStockDraftEntry");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking single-entry create; the command is forwarded unchanged, and the class does no
        /// validation before sending it.
        /// </summary>
        public Response<StockDraftEntryReference> CreateStockDraftEntry(CreateStockDraftEntryCommand command)
        {
            try
            {
                return _httpSender.Post<Response<StockDraftEntryReference>>(command, "inventory", "stockDraftEntry", "createStockDraftEntry");
            }
            catch(System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The generic argument, GetAppendixPageByBookingOperationPageResult, is the type the
        /// sender is asked to produce. It is named differently from the request type, so keep it
        /// unchanged when renaming the operation.
        /// </summary>
        public Task<Response<GetAppendixPageByBookingOperationPageResult>> GetAppendixPageByBookingOperationAsync(GetAppendixPageByBookingOperationRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetAppendixPageByBookingOperationPageResult>>(request, "inventory", "stockDraftEntry", "getAppendixPageByBookingOperation");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking twin of the appendix page query; on failure it logs and rethrows like the
        /// others.
        /// </summary>
        public Response<GetAppendixPageByBookingOperationPageResult> GetAppendixPageByBookingOperation(GetAppendixPageByBookingOperationRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetAppendixPageByBookingOperationPageResult>>(request, "inventory", "stockDraftEntry", "getAppendixPageByBookingOperation");
            }
            catch(System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The payload type is System.DateTimeOffset, a non-nullable struct. Unlike the
        /// reference-typed results elsewhere in this class, the value inside the wrapper can never
        /// be null.
        /// </summary>
        public Task<Response<System.DateTimeOffset>> GetProductsToResetDateAsync(GetProductsToResetDateRequest request)
        {
            var task = _httpSender.PostAsync<Response<System.DateTimeOffset>>(request, "inventory", "stockDraftEntry", "getProductsToResetDate");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking form of the date query. It has no local handling for the payload, so the
        /// DateTimeOffset is returned exactly as the sender yields it.
        /// </summary>
        public Response<System.DateTimeOffset> GetProductsToResetDate(GetProductsToResetDateRequest request)
        {
            try
            {
                return _httpSender.Post<Response<System.DateTimeOffset>>(request, "inventory", "stockDraftEntry", "getProductsToResetDate");
            }
            catch(System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Each call posts one request and returns one page result. The class never loops over
        /// further pages, so any iteration is up to the caller changing the request between calls.
        /// </summary>
        public Task<Response<GetProductsToResetPageResult>> GetProductsToResetPageAsync(GetProductsToResetPageRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetProductsToResetPageResult>>(request, "inventory", "stockDraftEntry", "getProductsToResetPage");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking page query with the same single round trip per call as its asynchronous twin.
        /// </summary>
        public Response<GetProductsToResetPageResult> GetProductsToResetPage(GetProductsToResetPageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetProductsToResetPageResult>>(request, "inventory", "stockDraftEntry", "getProductsToResetPage");
            }
            catch(System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Another single-page query. The result type GetReservationsPageResult is passed through
        /// without inspection.
        /// </summary>
        public Task<Response<GetReservationsPageResult>> GetReservationsPageAsync(GetReservationsPageRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetReservationsPageResult>>(request, "inventory", "stockDraftEntry", "getReservationsPage");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking twin of the reservations page query; the exception, if any, is logged with the
        /// full ToString text before it is rethrown.
        /// </summary>
        public Response<GetReservationsPageResult> GetReservationsPage(GetReservationsPageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetReservationsPageResult>>(request, "inventory", "stockDraftEntry", "getReservationsPage");
            }
            catch(System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Wraps the payload in GetResult&lt;ResetNotCountedRequisition&gt;, the same generic
        /// wrapper GetStockDraftEntry uses for StockDraftEntry. Code that unpacks one can follow
        /// the same shape for the other.
        /// </summary>
        public Task<Response<GetResult<ResetNotCountedRequisition>>> GetResetNotCountedRequisitionAsync(GetResetNotCountedRequisitionRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetResult<ResetNotCountedRequisition>>>(request, "inventory", "stockDraftEntry", "getResetNotCountedRequisition");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking form of the requisition lookup, posting the request under
        /// "getResetNotCountedRequisition".
        /// </summary>
        public Response<GetResult<ResetNotCountedRequisition>> GetResetNotCountedRequisition(GetResetNotCountedRequisitionRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<ResetNotCountedRequisition>>>(request, "inventory", "stockDraftEntry", "getResetNotCountedRequisition");
            }
            catch(System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Declares a concrete List&lt;StockDraftEntry&gt; payload, whereas the by-ids query
        /// returns an IList of keyed results. Callers of the two cannot share one result type.
        /// </summary>
        public Task<Response<List<StockDraftEntry>>> GetStockDraftEntriesAsync(GetStockDraftEntriesRequest request)
        {
            var task = _httpSender.PostAsync<Response<List<StockDraftEntry>>>(request, "inventory", "stockDraftEntry", "getStockDraftEntries");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking twin returning the same List&lt;StockDraftEntry&gt; wrapped in Response.
        /// </summary>
        public Response<List<StockDraftEntry>> GetStockDraftEntries(GetStockDraftEntriesRequest request)
        {
            try
            {
                return _httpSender.Post<Response<List<StockDraftEntry>>>(request, "inventory", "stockDraftEntry", "getStockDraftEntries");
            }
            catch(System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Each element pairs an int key with a StockDraftEntry, so a caller can match results by
        /// key instead of relying on their position in the list.
        /// </summary>
        public Task<Response<IList<KeyedResult<int, StockDraftEntry>>>> GetStockDraftEntriesByIdsAsync(GetStockDraftEntriesByIdsRequest request)
        {
            var task = _httpSender.PostAsync<Response<IList<KeyedResult<int, StockDraftEntry>>>>(request, "inventory", "stockDraftEntry", "getStockDraftEntriesByIds");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking form of the keyed lookup; the IList is returned exactly as the sender produces
        /// it.
        /// </summary>
        public Response<IList<KeyedResult<int, StockDraftEntry>>> GetStockDraftEntriesByIds(GetStockDraftEntriesByIdsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<KeyedResult<int, StockDraftEntry>>>>(request, "inventory", "stockDraftEntry", "getStockDraftEntriesByIds");
            }
            catch(System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Single round trip returning GetStockDraftEntriesCountedInfoResult. Nothing is cached, so
        /// repeated calls each reach the service.
        /// </summary>
        public Task<Response<GetStockDraftEntriesCountedInfoResult>> GetStockDraftEntriesCountedInfoAsync(GetStockDraftEntriesCountedInfoRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetStockDraftEntriesCountedInfoResult>>(request, "inventory", "stockDraftEntry", "getStockDraftEntriesCountedInfo");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking twin of the counted-info query.
        /// </summary>
        public Response<GetStockDraftEntriesCountedInfoResult> GetStockDraftEntriesCountedInfo(GetStockDraftEntriesCountedInfoRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetStockDraftEntriesCountedInfoResult>>(request, "inventory", "stockDraftEntry", "getStockDraftEntriesCountedInfo");
            }
            catch(System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Posts under "getStockDraftEntriesOriginalStockDates". The result type name matches the
        /// request name with Result in place of Request, the pattern most operations here follow.
        /// </summary>
        public Task<Response<GetStockDraftEntriesOriginalStockDatesResult>> GetStockDraftEntriesOriginalStockDatesAsync(GetStockDraftEntriesOriginalStockDatesRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetStockDraftEntriesOriginalStockDatesResult>>(request, "inventory", "stockDraftEntry", "getStockDraftEntriesOriginalStockDates");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking twin of the original-dates query, logging then rethrowing on failure.
        /// </summary>
        public Response<GetStockDraftEntriesOriginalStockDatesResult> GetStockDraftEntriesOriginalStockDates(GetStockDraftEntriesOriginalStockDatesRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetStockDraftEntriesOriginalStockDatesResult>>(request, "inventory", "stockDraftEntry", "getStockDraftEntriesOriginalStockDates");
            }
            catch(System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Another single-page query that the class does not iterate.
        /// </summary>
        public Task<Response<GetStockDraftEntriesPageResult>> GetStockDraftEntriesPageAsync(GetStockDraftEntriesPageRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetStockDraftEntriesPageResult>>(request, "inventory", "stockDraftEntry", "getStockDraftEntriesPage");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking twin of the entries page query.
        /// </summary>
        public Response<GetStockDraftEntriesPageResult> GetStockDraftEntriesPage(GetStockDraftEntriesPageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetStockDraftEntriesPageResult>>(request, "inventory", "stockDraftEntry", "getStockDraftEntriesPage");
            }
            catch(System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Unlike GetStockDraftEntries, which returns a bare list, this wraps one entry in
        /// GetResult&lt;StockDraftEntry&gt;.
        /// </summary>
        public Task<Response<GetResult<StockDraftEntry>>> GetStockDraftEntryAsync(GetStockDraftEntryRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetResult<StockDraftEntry>>>(request, "inventory", "stockDraftEntry", "getStockDraftEntry");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking form of the single-entry lookup.
        /// </summary>
        public Response<GetResult<StockDraftEntry>> GetStockDraftEntry(GetStockDraftEntryRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<StockDraftEntry>>>(request, "inventory", "stockDraftEntry", "getStockDraftEntry");
            }
            catch(System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Page query returning GetStockDraftEntryInfoPageResult, a type distinct from the entries
        /// page result above.
        /// </summary>
        public Task<Response<GetStockDraftEntryInfoPageResult>> GetStockDraftEntryInfoPageAsync(GetStockDraftEntryInfoPageRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetStockDraftEntryInfoPageResult>>(request, "inventory", "stockDraftEntry", "getStockDraftEntryInfoPage");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking twin of the info page query.
        /// </summary>
        public Response<GetStockDraftEntryInfoPageResult> GetStockDraftEntryInfoPage(GetStockDraftEntryInfoPageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetStockDraftEntryInfoPageResult>>(request, "inventory", "stockDraftEntry", "getStockDraftEntryInfoPage");
            }
            catch(System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// A Unit command: success or failure is carried only by the Response wrapper or by an
        /// exception.
        /// </summary>
        public Task<Response<Unit>> MakeStockDraftEntryMutableAsync(MakeStockDraftEntryMutableCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "inventory", "stockDraftEntry", "makeStockDraftEntryMutable");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking twin. The exception is rethrown after logging, so a caller expecting a Response
        /// on every failure must still catch.
        /// </summary>
        public Response<Unit> MakeStockDraftEntryMutable(MakeStockDraftEntryMutableCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "inventory", "stockDraftEntry", "makeStockDraftEntryMutable");
            }
            catch(System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Unit command posted under "removeStockDraftEntries". The class adds no check on the
        /// command before sending it.
        /// </summary>
        public Task<Response<Unit>> RemoveStockDraftEntriesAsync(RemoveStockDraftEntriesCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "inventory", "stockDraftEntry", "removeStockDraftEntries");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking twin of the remove command.
        /// </summary>
        public Response<Unit> RemoveStockDraftEntries(RemoveStockDraftEntriesCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "inventory", "stockDraftEntry", "removeStockDraftEntries");
            }
            catch(System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Unlike the other Unit-style commands, this one returns a ResetNotCountedResult payload.
        /// </summary>
        public Task<Response<ResetNotCountedResult>> ResetNotCountedProductsAsync(ResetNotCountedProductsCommand command)
        {
            var task = _httpSender.PostAsync<Response<ResetNotCountedResult>>(command, "inventory", "stockDraftEntry", "resetNotCountedProducts");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking form of the reset command.
        /// </summary>
        public Response<ResetNotCountedResult> ResetNotCountedProducts(ResetNotCountedProductsCommand command)
        {
            try
            {
                return _httpSender.Post<Response<ResetNotCountedResult>>(command, "inventory", "stockDraftEntry", "resetNotCountedProducts");
            }
            catch(System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Unit command posted under "setStockFinancialDate".
        /// </summary>
        public Task<Response<Unit>> SetStockFinancialDateAsync(SetStockFinancialDateCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "inventory", "stockDraftEntry", "setStockFinancialDate");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking twin of the financial date command.
        /// </summary>
        public Response<Unit> SetStockFinancialDate(SetStockFinancialDateCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "inventory", "stockDraftEntry", "setStockFinancialDate");
            }
            catch(System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Returns Unit, in contrast with the price update below, which returns one keyed result
        /// per int key.
        /// </summary>
        public Task<Response<Unit>> UpdateStockDraftEntryAsync(UpdateStockDraftEntryCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "inventory", "stockDraftEntry", "updateStockDraftEntry");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking twin of the single-entry update.
        /// </summary>
        public Response<Unit> UpdateStockDraftEntry(UpdateStockDraftEntryCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "inventory", "stockDraftEntry", "updateStockDraftEntry");
            }
            catch(System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The payload is a List of KeyedResult&lt;int, StockDraftEntryPriceUpdateResult&gt;,
        /// giving one result per key instead of a single Unit.
        /// </summary>
        public Task<Response<List<KeyedResult<int, StockDraftEntryPriceUpdateResult>>>> UpdateStockDraftEntryPricesAsync(UpdateStockDraftEntryPricesCommand command)
        {
            var task = _httpSender.PostAsync<Response<List<KeyedResult<int, StockDraftEntryPriceUpdateResult>>>>(command, "inventory", "stockDraftEntry", "updateStockDraftEntryPrices");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking twin of the price update. As with every blocking method here, its result type
        /// and operation name must stay in step with the asynchronous variant above.
        /// </summary>
        public Response<List<KeyedResult<int, StockDraftEntryPriceUpdateResult>>> UpdateStockDraftEntryPrices(UpdateStockDraftEntryPricesCommand command)
        {
            try
            {
                return _httpSender.Post<Response<List<KeyedResult<int, StockDraftEntryPriceUpdateResult>>>>(command, "inventory", "stockDraftEntry", "updateStockDraftEntryPrices");
            }
            catch(System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
