/*
 * Forwards create, delete, update and lookup operations for stock product instance drafts to a
 * remote service through the injected HTTP sender. Each operation has one blocking and one
 * task-returning method. Every call posts its command or request object with "inventory",
 * "stockProductInstanceDraft" and an operation name, so both methods of a pair reach the same
 * endpoint with the same payload. The blocking methods log any exception as a warning and rethrow
 * it, while the Async methods return the sender's task as it is.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Implements both the async and the blocking client interfaces on one object, so a caller
    /// holding either interface gets the same instance and the same sender.
    /// </summary>
    internal class StockProductInstanceDraftApiServiceClient : WebClient<IStockProductInstanceDraftApiServiceAsyncClient>,
        IStockProductInstanceDraftApiServiceAsyncClient, IStockProductInstanceDraftApiServiceClient
    {
        public StockProductInstanceDraftApiServiceClient(WebClientConfiguration config, ILog<StockProductInstanceDraftApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Returns this instance as the typed service for the generic WebClient base, because the
        /// class itself implements the async interface that the base is parameterised with.
        /// </summary>
        public override IStockProductInstanceDraftApiServiceAsyncClient Service => this;

        /// <summary>
        /// Returns the sender's task directly rather than awaiting it, so no exception is caught or
        /// logged here. A failure shows up when the caller awaits the task, or at once if PostAsync
        /// throws before handing back a task.
        /// </summary>
        public Task<Response<int>> CreateStockProductInstanceDraftAsync(CreateStockProductInstanceDraftCommand command)
        {
            var task = _httpSender.PostAsync<Response<int>>(command, "inventory", "stockProductInstanceDraft", "createStockProductInstanceDraft");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<int> CreateStockProductInstanceDraft(CreateStockProductInstanceDraftCommand command)
        {
            // Wraps the call so that any failure is recorded at Warn level with its full ToString
            // text: type, message and stack trace. The bare throw then rethrows the same exception
            // with its original stack trace.
            try
            {
                return _httpSender.Post<Response<int>>(command, "inventory", "stockProductInstanceDraft", "createStockProductInstanceDraft");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<Unit>> DeleteStockProductInstanceDraftAsync(DeleteStockProductInstanceDraftCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "inventory", "stockProductInstanceDraft", "deleteStockProductInstanceDraft");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<Unit> DeleteStockProductInstanceDraft(DeleteStockProductInstanceDraftCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "inventory", "stockProductInstanceDraft", "deleteStockProductInstanceDraft");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<IList<StockProductInstanceDraft>>> GetProductInstanceDraftsForStockDraftEntryAsync(GetProductInstanceDraftsForStockDraftEntryRequest request)
        {
            var task = _httpSender.PostAsync<Response<IList<StockProductInstanceDraft>>>(request, "inventory", "stockProductInstanceDraft", "getProductInstanceDraftsForStockDraftEntry");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<IList<StockProductInstanceDraft>> GetProductInstanceDraftsForStockDraftEntry(GetProductInstanceDraftsForStockDraftEntryRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<StockProductInstanceDraft>>>(request, "inventory", "stockProductInstanceDraft", "getProductInstanceDraftsForStockDraftEntry");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<Unit>> UpdateStockProductInstanceDraftAsync(UpdateStockProductInstanceDraftCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "inventory", "stockProductInstanceDraft", "updateStockProductInstanceDraft");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<Unit> UpdateStockProductInstanceDraft(UpdateStockProductInstanceDraftCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "inventory", "stockProductInstanceDraft", "updateStockProductInstanceDraft");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
