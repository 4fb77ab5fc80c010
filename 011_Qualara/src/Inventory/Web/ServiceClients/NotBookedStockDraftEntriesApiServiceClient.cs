/*
 * Exposes the inventory operations on not-booked stock draft entries through one object that
 * implements both a synchronous and an asynchronous client interface. Every operation comes as a
 * pair. The Async form returns the task from PostAsync without awaiting it. The blocking form
 * calls Post inside a try block that logs any exception as a warning and rethrows it. Both forms
 * of a pair pass the sender the same request object and the same three strings: "inventory",
 * "notBookedStockDraftEntries" and an operation name. This class keeps no state of its own; the
 * configuration, log and sender go to the base class, and the methods use the inherited
 * _httpSender and _log.
 */
using System;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// One instance serves both the async and the sync interface, and the async interface is also
    /// the base class's type argument, which is why the Service override below can return this.
    /// </summary>
    internal class NotBookedStockDraftEntriesApiServiceClient : WebClient<INotBookedStockDraftEntriesApiServiceAsyncClient>, INotBookedStockDraftEntriesApiServiceAsyncClient, INotBookedStockDraftEntriesApiServiceClient
    {
        /// <summary>
        /// The constructor only forwards its three dependencies to the base class; the _log and
        /// _httpSender members that every method here uses are inherited from it, not declared in
        /// this class.
        /// </summary>
        public NotBookedStockDraftEntriesApiServiceClient(
            WebClientConfiguration config,
            ILog<NotBookedStockDraftEntriesApiServiceClient> log,
            IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Returns this same instance rather than a separate object, so anything that reads Service
        /// through the base type reaches the methods defined in this class.
        /// </summary>
        public override INotBookedStockDraftEntriesApiServiceAsyncClient Service => this;

        /// <summary>
        /// The task from PostAsync is returned unawaited, so this class never logs an async
        /// failure. The failure reaches the caller when the task is awaited, or at once if
        /// PostAsync throws before it returns a task.
        /// </summary>
        public Task<Response<Unit>> AddStockDraftEntriesToLabelDraftAsync(AddStockDraftEntriesToLabelDraftCommand command) {
            var result = _httpSender.PostAsync<Response<Unit>>(command, "inventory", "notBookedStockDraftEntries", "addStockDraftEntriesToLabelDraft");
            result.ConfigureAwait(continueOnCapturedContext: false);
            return result;
        }
        /// <summary>
        /// In the blocking counterpart, an exception from Post is written as a warning using
        /// ex.ToString(), which includes the message and stack trace. A bare throw then rethrows
        /// it, so the caller still gets the original exception with its stack.
        /// </summary>
        public Response<Unit> AddStockDraftEntriesToLabelDraft(AddStockDraftEntriesToLabelDraftCommand command) {
            try {
                // These three strings must stay identical to the ones in the Async method above;
                // if only one copy is changed, the two forms of this operation no longer call the
                // sender with the same target.
                return _httpSender.Post<Response<Unit>>(command, "inventory", "notBookedStockDraftEntries", "addStockDraftEntriesToLabelDraft");
            }
            catch (Exception ex) {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The command methods in this class are typed with Response&lt;Unit&gt;. The Check and Get
        /// calls take Request objects and come back with a bool, an int or a page result instead.
        /// </summary>
        public Task<Response<Unit>> ChangeStockDraftEntriesStockDateAsync(ChangeStockDraftEntriesStockDateCommand command) {
            var result = _httpSender.PostAsync<Response<Unit>>(command, "inventory", "notBookedStockDraftEntries", "changeStockDraftEntriesStockDate");
            result.ConfigureAwait(continueOnCapturedContext: false);
            return result;
        }
        public Response<Unit> ChangeStockDraftEntriesStockDate(ChangeStockDraftEntriesStockDateCommand command) {
            try {
                return _httpSender.Post<Response<Unit>>(command, "inventory", "notBookedStockDraftEntries", "changeStockDraftEntriesStockDate");
            }
            catch (Exception ex) {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The type argument given to PostAsync sets the task's result to Response&lt;bool&gt;, so
        /// a caller reads the answer from the Response wrapper rather than getting a bare bool.
        /// </summary>
        public Task<Response<bool>> CheckStockDraftEntriesWithChangedPriceExistAsync(CheckStockDraftEntriesWithChangedPriceExistRequest request) {
            var result = _httpSender.PostAsync<Response<bool>>(request, "inventory", "notBookedStockDraftEntries", "checkStockDraftEntriesWithChangedPriceExist");
            result.ConfigureAwait(continueOnCapturedContext: false);
            return result;
        }
        public Response<bool> CheckStockDraftEntriesWithChangedPriceExist(CheckStockDraftEntriesWithChangedPriceExistRequest request) {
            try {
                return _httpSender.Post<Response<bool>>(request, "inventory", "notBookedStockDraftEntries", "checkStockDraftEntriesWithChangedPriceExist");
            }
            catch (Exception ex) {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Delete goes through PostAsync like every other operation here, so reads and changes are
        /// told apart only by the operation name string, not by which sender method is used.
        /// </summary>
        public Task<Response<Unit>> DeleteNotBookedStockDraftEntriesAsync(DeleteNotBookedStockDraftEntriesCommand command) {
            var result = _httpSender.PostAsync<Response<Unit>>(command, "inventory", "notBookedStockDraftEntries", "deleteNotBookedStockDraftEntries");
            result.ConfigureAwait(continueOnCapturedContext: false);
            return result;
        }
        public Response<Unit> DeleteNotBookedStockDraftEntries(DeleteNotBookedStockDraftEntriesCommand command) {
            try {
                return _httpSender.Post<Response<Unit>>(command, "inventory", "notBookedStockDraftEntries", "deleteNotBookedStockDraftEntries");
            }
            catch (Exception ex) {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The count and the page of label draft entry candidates are fetched by separate calls.
        /// Nothing in this class ties them together, so a count read before paging is not bound to
        /// the entries a later page call returns.
        /// </summary>
        public Task<Response<int>> GetLabelDraftEntryCandidatesCountAsync(GetLabelDraftEntryCandidatesCountRequest request) {
            var result = _httpSender.PostAsync<Response<int>>(request, "inventory", "notBookedStockDraftEntries", "getLabelDraftEntryCandidatesCount");
            result.ConfigureAwait(continueOnCapturedContext: false);
            return result;
        }
        public Response<int> GetLabelDraftEntryCandidatesCount(GetLabelDraftEntryCandidatesCountRequest request) {
            try {
                return _httpSender.Post<Response<int>>(request, "inventory", "notBookedStockDraftEntries", "getLabelDraftEntryCandidatesCount");
            }
            catch (Exception ex) {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<GetLabelDraftEntryCandidatesPageResult>> GetLabelDraftEntryCandidatesPageAsync(GetLabelDraftEntryCandidatesPageRequest request) {
            var result = _httpSender.PostAsync<Response<GetLabelDraftEntryCandidatesPageResult>>(request, "inventory", "notBookedStockDraftEntries", "getLabelDraftEntryCandidatesPage");
            result.ConfigureAwait(continueOnCapturedContext: false);
            return result;
        }
        /// <summary>
        /// Only exceptions are caught here; the returned Response is handed back without being
        /// inspected, so a failure reported inside it reaches the caller as an ordinary return
        /// value.
        /// </summary>
        public Response<GetLabelDraftEntryCandidatesPageResult> GetLabelDraftEntryCandidatesPage(GetLabelDraftEntryCandidatesPageRequest request) {
            try {
                return _httpSender.Post<Response<GetLabelDraftEntryCandidatesPageResult>>(request, "inventory", "notBookedStockDraftEntries", "getLabelDraftEntryCandidatesPage");
            }
            catch (Exception ex) {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Unlike the two single-count calls in this class, which return Response&lt;int&gt;, this
        /// one returns a dedicated GetStockDraftEntriesCountsResult.
        /// </summary>
        public Task<Response<GetStockDraftEntriesCountsResult>> GetStockDraftEntriesCountsAsync(GetStockDraftEntriesCountsRequest request) {
            var result = _httpSender.PostAsync<Response<GetStockDraftEntriesCountsResult>>(request, "inventory", "notBookedStockDraftEntries", "getStockDraftEntriesCounts");
            result.ConfigureAwait(continueOnCapturedContext: false);
            return result;
        }
        public Response<GetStockDraftEntriesCountsResult> GetStockDraftEntriesCounts(GetStockDraftEntriesCountsRequest request) {
            try {
                return _httpSender.Post<Response<GetStockDraftEntriesCountsResult>>(request, "inventory", "notBookedStockDraftEntries", "getStockDraftEntriesCounts");
            }
            catch (Exception ex) {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<GetStockDraftEntriesWithChangedPricePageResult>> GetStockDraftEntriesWithChangedPricePageAsync(GetStockDraftEntriesWithChangedPricePageRequest request) {
            var result = _httpSender.PostAsync<Response<GetStockDraftEntriesWithChangedPricePageResult>>(request, "inventory", "notBookedStockDraftEntries", "getStockDraftEntriesWithChangedPricePage");
            result.ConfigureAwait(continueOnCapturedContext: false);
            return result;
        }
        public Response<GetStockDraftEntriesWithChangedPricePageResult> GetStockDraftEntriesWithChangedPricePage(GetStockDraftEntriesWithChangedPricePageRequest request) {
            try {
                return _httpSender.Post<Response<GetStockDraftEntriesWithChangedPricePageResult>>(request, "inventory", "notBookedStockDraftEntries", "getStockDraftEntriesWithChangedPricePage");
            }
            catch (Exception ex) {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<int>> GetStockDraftEntriesWithFutureSettlementsCountAsync(GetStockDraftEntriesWithFutureSettlementsCountRequest request) {
            var result = _httpSender.PostAsync<Response<int>>(request, "inventory", "notBookedStockDraftEntries", "getStockDraftEntriesWithFutureSettlementsCount");
            result.ConfigureAwait(continueOnCapturedContext: false);
            return result;
        }
        public Response<int> GetStockDraftEntriesWithFutureSettlementsCount(GetStockDraftEntriesWithFutureSettlementsCountRequest request) {
            try {
                return _httpSender.Post<Response<int>>(request, "inventory", "notBookedStockDraftEntries", "getStockDraftEntriesWithFutureSettlementsCount");
            }
            catch (Exception ex) {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// This page call is typed against IPageResult&lt;StockDraftEntry&gt; directly, whereas the
        /// other page calls here use their own result classes.
        /// </summary>
        public Task<Response<IPageResult<StockDraftEntry>>> GetStockDraftEntriesWithFutureSettlementsPageAsync(GetStockDraftEntriesWithFutureSettlementsPageRequest request) {
            var result = _httpSender.PostAsync<Response<IPageResult<StockDraftEntry>>>(request, "inventory", "notBookedStockDraftEntries", "getStockDraftEntriesWithFutureSettlementsPage");
            result.ConfigureAwait(continueOnCapturedContext: false);
            return result;
        }
        public Response<IPageResult<StockDraftEntry>> GetStockDraftEntriesWithFutureSettlementsPage(GetStockDraftEntriesWithFutureSettlementsPageRequest request) {
            try {
                return _httpSender.Post<Response<IPageResult<StockDraftEntry>>>(request, "inventory", "notBookedStockDraftEntries", "getStockDraftEntriesWithFutureSettlementsPage");
            }
            catch (Exception ex) {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Confirming and unconfirming the count are separate operations with their own command
        /// types and operation names, not one call with a flag.
        /// </summary>
        public Task<Response<Unit>> MarkStockDraftEntriesCountConfirmedAsync(MarkStockDraftEntriesCountConfirmedCommand command) {
            var result = _httpSender.PostAsync<Response<Unit>>(command, "inventory", "notBookedStockDraftEntries", "markStockDraftEntriesCountConfirmed");
            result.ConfigureAwait(continueOnCapturedContext: false);
            return result;
        }
        public Response<Unit> MarkStockDraftEntriesCountConfirmed(MarkStockDraftEntriesCountConfirmedCommand command) {
            try {
                return _httpSender.Post<Response<Unit>>(command, "inventory", "notBookedStockDraftEntries", "markStockDraftEntriesCountConfirmed");
            }
            catch (Exception ex) {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<Unit>> MarkStockDraftEntriesCountUnconfirmedAsync(MarkStockDraftEntriesCountUnconfirmedCommand command) {
            var result = _httpSender.PostAsync<Response<Unit>>(command, "inventory", "notBookedStockDraftEntries", "markStockDraftEntriesCountUnconfirmed");
            result.ConfigureAwait(continueOnCapturedContext: false);
            return result;
        }
        public Response<Unit> MarkStockDraftEntriesCountUnconfirmed(MarkStockDraftEntriesCountUnconfirmedCommand command) {
            try {
                return _httpSender.Post<Response<Unit>>(command, "inventory", "notBookedStockDraftEntries", "markStockDraftEntriesCountUnconfirmed");
            }
            catch (Exception ex) {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<Unit>> MoveStockDraftEntriesToDraftAsync(MoveStockDraftEntriesToDraftCommand command) {
            var result = _httpSender.PostAsync<Response<Unit>>(command, "inventory", "notBookedStockDraftEntries", "moveStockDraftEntriesToDraft");
            result.ConfigureAwait(continueOnCapturedContext: false);
            return result;
        }
        /// <summary>
        /// As in every blocking method here, the log call sits before the rethrow, so the warning
        /// is written even when the caller goes on to catch and handle the exception.
        /// </summary>
        public Response<Unit> MoveStockDraftEntriesToDraft(MoveStockDraftEntriesToDraftCommand command) {
            try {
                return _httpSender.Post<Response<Unit>>(command, "inventory", "notBookedStockDraftEntries", "moveStockDraftEntriesToDraft");
            }
            catch (Exception ex) {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
