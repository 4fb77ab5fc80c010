/*
 * Exposes the stock-transfer-draft operations of a remote inventory service as typed calls:
 * create, delete, update, fetch one, fetch all, fetch a page, and resolve the sales price kind for
 * an instance. Each operation has an awaitable method and a blocking method. Both post the same
 * command or request object to the same route strings through the injected IHttpSender and return
 * the server's Response wrapper unchanged. Reads are also sent as POST, with their criteria in the
 * request body. The blocking methods log any exception at warning level and rethrow it, while the
 * awaitable ones catch nothing. The class adds no fields and uses the sender and log held by the
 * base WebClient.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System.Collections.Generic;
using System;
using System.Threading.Tasks;

namespace Qualara.Inventory.Web.ServiceClients
{
    internal class StockTransferDraftApiServiceClient : WebClient<IStockTransferDraftApiServiceAsyncClient>, IStockTransferDraftApiServiceAsyncClient, IStockTransferDraftApiServiceClient
    {
        public StockTransferDraftApiServiceClient(WebClientConfiguration config, ILog<StockTransferDraftApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender) { }

        /// <summary>
        /// Service returns this instance typed as the async interface, so code that reaches the
        /// client through Service calls these same methods.
        /// </summary>
        public override IStockTransferDraftApiServiceAsyncClient Service { get { return this; } }

        public Task<Response<CreateResult>> CreateStockTransferDraftAsync(CreateStockTransferDraftCommand command)
        {
            // The route strings are passed as they are, so the two methods of each pair must use
            // identical values to reach the same operation.
            var task = _httpSender.PostAsync<Response<CreateResult>>(command, "inventory", "stockTransferDraft", "createStockTransferDraft");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<CreateResult> CreateStockTransferDraft(CreateStockTransferDraftCommand command)
        {
            try
            {
                // This is the blocking call: it returns the Response directly. The catch only adds
                // a log entry, and the caller still receives the exception.
                return _httpSender.Post<Response<CreateResult>>(command, "inventory", "stockTransferDraft", "createStockTransferDraft");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
		}
        public Task<Response<DeleteStockTransferDraftResult>> DeleteStockTransferDraftAsync(DeleteStockTransferDraftCommand command)
        {
            var task = _httpSender.PostAsync<Response<DeleteStockTransferDraftResult>>(command, "inventory", "stockTransferDraft", "deleteStockTransferDraft");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<DeleteStockTransferDraftResult> DeleteStockTransferDraft(DeleteStockTransferDraftCommand command)
        {
            try
            {
                return _httpSender.Post<Response<DeleteStockTransferDraftResult>>(command, "inventory", "stockTransferDraft", "deleteStockTransferDraft");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
		}
        /// <summary>
        /// The result type is a plain list, not a page result as in GetStockTransferDraftPageAsync.
        /// </summary>
        public Task<Response<IList<StockTransferDraftInfo>>> GetAllStockTransferDraftsAsync(GetAllStockTransferDraftsRequest request)
        {
            var task = _httpSender.PostAsync<Response<IList<StockTransferDraftInfo>>>(request, "inventory", "stockTransferDraft", "getAllStockTransferDrafts");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<IList<StockTransferDraftInfo>> GetAllStockTransferDrafts(GetAllStockTransferDraftsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<StockTransferDraftInfo>>>(request, "inventory", "stockTransferDraft", "getAllStockTransferDrafts");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
		}
        /// <summary>
        /// This takes a request object rather than a command, as the other reads do, but it still
        /// goes out as a POST.
        /// </summary>
        public Task<Response<ResolvedSalesPriceKindResult>> GetSalesPriceKindForInstanceAsync(GetSalesPriceKindForInstanceRequest request)
        {
            var task = _httpSender.PostAsync<Response<ResolvedSalesPriceKindResult>>(request, "inventory", "stockTransferDraft", "getSalesPriceKindForInstance");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Failures are logged with ex.ToString() and rethrown with a bare throw, which keeps the
        /// original stack trace.
        /// </summary>
        public Response<ResolvedSalesPriceKindResult> GetSalesPriceKindForInstance(GetSalesPriceKindForInstanceRequest request)
        {
            try
            {
                return _httpSender.Post<Response<ResolvedSalesPriceKindResult>>(request, "inventory", "stockTransferDraft", "getSalesPriceKindForInstance");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
		}
        /// <summary>
        /// GetResult&lt;StockTransferDraft&gt; wraps the single draft. What it holds when no draft
        /// matches depends on the server, not on this client.
        /// </summary>
        public Task<Response<GetResult<StockTransferDraft>>> GetStockTransferDraftAsync(GetStockTransferDraftRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetResult<StockTransferDraft>>>(request, "inventory", "stockTransferDraft", "getStockTransferDraft");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<GetResult<StockTransferDraft>> GetStockTransferDraft(GetStockTransferDraftRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<StockTransferDraft>>>(request, "inventory", "stockTransferDraft", "getStockTransferDraft");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
		}
        /// <summary>
        /// The request is passed through without any checks here, so any validation of its contents
        /// happens on the server.
        /// </summary>
        public Task<Response<StockTransferDraftPageResult>> GetStockTransferDraftPageAsync(GetStockTransferDraftPageRequest request)
        {
            var task = _httpSender.PostAsync<Response<StockTransferDraftPageResult>>(request, "inventory", "stockTransferDraft", "getStockTransferDraftPage");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<StockTransferDraftPageResult> GetStockTransferDraftPage(GetStockTransferDraftPageRequest request)
        {
            try
            {
                // As in every blocking method here, nothing is retried: the first failure is
                // logged and rethrown.
                return _httpSender.Post<Response<StockTransferDraftPageResult>>(request, "inventory", "stockTransferDraft", "getStockTransferDraftPage");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
		}
        /// <summary>
        /// Update returns Response&lt;Unit&gt;, so the outcome has to be read from the response
        /// itself, not from a returned value.
        /// </summary>
        public Task<Response<Unit>> UpdateStockTransferDraftAsync(UpdateStockTransferDraftCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "inventory", "stockTransferDraft", "updateStockTransferDraft");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<Unit> UpdateStockTransferDraft(UpdateStockTransferDraftCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "inventory", "stockTransferDraft", "updateStockTransferDraft");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
		}
    }
}
