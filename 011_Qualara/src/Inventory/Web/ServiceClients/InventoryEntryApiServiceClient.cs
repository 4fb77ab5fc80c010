/*
 * Wraps the inventory service's inventoryEntry operations in a typed HTTP client. Each public
 * method sends its request or command as a POST through the injected IHttpSender, addressed by
 * "inventory", "inventoryEntry" and the operation name, and returns the result typed as a Response
 * wrapper. Every operation comes as a pair: an Async method that hands back the sender's task
 * unawaited, and a blocking method that calls the sender's synchronous Post. Only the blocking
 * methods log; they write the exception text at warning level and rethrow it. The class keeps no
 * state of its own, so calls need no particular order.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;

using Qualara.Core;
using Qualara.Core.Contract;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// One object serves both the async and the blocking interface; the base class is closed over
    /// the async interface only, and Service below satisfies it with this same object.
    /// </summary>
    internal class InventoryEntryApiServiceClient : WebClient<IInventoryEntryApiServiceAsyncClient>, IInventoryEntryApiServiceAsyncClient, IInventoryEntryApiServiceClient
    {
        /// <summary>
        /// All three dependencies go unchanged to the base constructor; the _httpSender and _log
        /// fields used below are not declared in this class, so they come from WebClient.
        /// </summary>
        public InventoryEntryApiServiceClient(WebClientConfiguration config, ILog<InventoryEntryApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender) { }

        /// <summary>
        /// Returning this means anything the base reaches through Service lands on this class's own
        /// Async methods rather than on a separate proxy.
        /// </summary>
        public override IInventoryEntryApiServiceAsyncClient Service => this;

        public Task<Response<InventoryEntryInfoPageResult>> GetInventoryEntryInfoPageAsync(GetInventoryEntryInfoPageRequest request)
        {
            // The task is returned without awaiting and without a try/catch, so a failing send
            // faults the caller's task and skips the warning log that the blocking variant writes.
            var t = _httpSender.PostAsync<Response<InventoryEntryInfoPageResult>>(request, "inventory", "inventoryEntry", "getInventoryEntryInfoPage");
            t.ConfigureAwait(false);
            return t;
        }

        public Response<InventoryEntryInfoPageResult> GetInventoryEntryInfoPage(GetInventoryEntryInfoPageRequest request)
        {
            try
            {
                // Blocking counterpart of the route above; it uses the same three segments and
                // response type, so both variants must be changed together if the operation is
                // renamed.
                return _httpSender.Post<Response<InventoryEntryInfoPageResult>>(request, "inventory", "inventoryEntry", "getInventoryEntryInfoPage");
            }
            catch (Exception ex)
            {
                // ex.ToString() puts the exception type, message and stack trace into the warning;
                // the bare throw then rethrows the same exception with its original stack, so
                // callers see the sender's failure rather than one raised here.
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<GetResult<InventoryEntryInfo>>> GetNonStockInventoryEntryInfoAsync(GetNonStockInventoryEntryInfoRequest request)
        {
            // Yields a GetResult wrapper around a single InventoryEntryInfo, unlike the paged
            // result type of the page operation above.
            var t = _httpSender.PostAsync<Response<GetResult<InventoryEntryInfo>>>(request, "inventory", "inventoryEntry", "getNonStockInventoryEntryInfo");
            t.ConfigureAwait(false);
            return t;
        }

        public Response<GetResult<InventoryEntryInfo>> GetNonStockInventoryEntryInfo(GetNonStockInventoryEntryInfoRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<InventoryEntryInfo>>>(request, "inventory", "inventoryEntry", "getNonStockInventoryEntryInfo");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<GetResult<ResetInventoryEntriesCostPriceRequisition>>> GetResetInventoryEntriesCostPriceRequisitionAsync(GetResetInventoryEntriesCostPriceRequisitionRequest request)
        {
            // The response wraps a ResetInventoryEntriesCostPriceRequisition and is a separate
            // read from the StartResetInventoryEntriesCostPrice command at the end of this class.
            var t = _httpSender.PostAsync<Response<GetResult<ResetInventoryEntriesCostPriceRequisition>>>(request, "inventory", "inventoryEntry", "getResetInventoryEntriesCostPriceRequisition");
            t.ConfigureAwait(false);
            return t;
        }

        public Response<GetResult<ResetInventoryEntriesCostPriceRequisition>> GetResetInventoryEntriesCostPriceRequisition(GetResetInventoryEntriesCostPriceRequisitionRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<ResetInventoryEntriesCostPriceRequisition>>>(request, "inventory", "inventoryEntry", "getResetInventoryEntriesCostPriceRequisition");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<IReadOnlyList<KeyedResult<int, InventoryEntryInfo>>>> GetStockInventoryEntriesByStockEntryIdsAsync(GetStockInventoryEntriesByStockEntryIdsRequest request)
        {
            // The reply is a read-only list of KeyedResult entries, each pairing an int key with
            // an InventoryEntryInfo.
            var t = _httpSender.PostAsync<Response<IReadOnlyList<KeyedResult<int, InventoryEntryInfo>>>>(request, "inventory", "inventoryEntry", "getStockInventoryEntriesByStockEntryIds");
            t.ConfigureAwait(false);
            return t;
        }

        public Response<IReadOnlyList<KeyedResult<int, InventoryEntryInfo>>> GetStockInventoryEntriesByStockEntryIds(GetStockInventoryEntriesByStockEntryIdsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IReadOnlyList<KeyedResult<int, InventoryEntryInfo>>>>(request, "inventory", "inventoryEntry", "getStockInventoryEntriesByStockEntryIds");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Commands here are typed Response&lt;Unit&gt;, so the reply has no result payload beyond
        /// the Response wrapper itself.
        /// </summary>
        public Task<Response<Unit>> SetInventoryAppendixesFinancialDateAsync(SetInventoryAppendixesFinancialDateCommand command)
        {
            var t = _httpSender.PostAsync<Response<Unit>>(command, "inventory", "inventoryEntry", "setInventoryAppendixesFinancialDate");
            t.ConfigureAwait(false);
            return t;
        }

        public Response<Unit> SetInventoryAppendixesFinancialDate(SetInventoryAppendixesFinancialDateCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "inventory", "inventoryEntry", "setInventoryAppendixesFinancialDate");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Unlike the other command in this class, this one returns a
        /// StartResetInventoryEntriesCostPriceResult inside its response.
        /// </summary>
        public Task<Response<StartResetInventoryEntriesCostPriceResult>> StartResetInventoryEntriesCostPriceAsync(StartResetInventoryEntriesCostPriceCommand command)
        {
            var t = _httpSender.PostAsync<Response<StartResetInventoryEntriesCostPriceResult>>(command, "inventory", "inventoryEntry", "startResetInventoryEntriesCostPrice");
            t.ConfigureAwait(false);
            return t;
        }

        public Response<StartResetInventoryEntriesCostPriceResult> StartResetInventoryEntriesCostPrice(StartResetInventoryEntriesCostPriceCommand command)
        {
            try
            {
                // Last of the paired operations; its route strings match the Async method above
                // exactly, which keeps both entry points on the same server operation.
                return _httpSender.Post<Response<StartResetInventoryEntriesCostPriceResult>>(command, "inventory", "inventoryEntry", "startResetInventoryEntriesCostPrice");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
