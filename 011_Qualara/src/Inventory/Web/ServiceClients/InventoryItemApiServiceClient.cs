/*
 * Exposes eight inventoryItem operations of the inventory service as a typed HTTP client. Each
 * operation is offered twice: an Async method that returns the IHttpSender's POST task unawaited,
 * and a blocking method that sends the same request to the same route through the synchronous
 * Post. The route is always "inventory", "inventoryItem" plus the operation name. Only the
 * blocking methods catch, log the exception text as a warning and rethrow. No state is held
 * between calls.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;

using Qualara.Core.Contract;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Same shape as the entry and identifier clients: the base is closed over the async interface
    /// and Service returns this object, while the blocking interface is met by the non-Async
    /// methods.
    /// </summary>
    internal class InventoryItemApiServiceClient : WebClient<IInventoryItemApiServiceAsyncClient>, IInventoryItemApiServiceAsyncClient, IInventoryItemApiServiceClient
    {
        /// <summary>
        /// The dependencies pass straight to WebClient, which supplies the _httpSender and _log
        /// fields used by every method below.
        /// </summary>
        public InventoryItemApiServiceClient(WebClientConfiguration config, ILog<InventoryItemApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender) { }

        public override IInventoryItemApiServiceAsyncClient Service => this;

        public Task<Response<IList<InventoryItemExistenceInfo>>> CheckInventoryItemsExistAsync(CheckInventoryItemsExistRequest request)
        {
            // The whole request gets one reply, an IList of InventoryItemExistenceInfo.
            var t = _httpSender.PostAsync<Response<IList<InventoryItemExistenceInfo>>>(request, "inventory", "inventoryItem", "checkInventoryItemsExist");
            t.ConfigureAwait(false);
            return t;
        }

        public Response<IList<InventoryItemExistenceInfo>> CheckInventoryItemsExist(CheckInventoryItemsExistRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<InventoryItemExistenceInfo>>>(request, "inventory", "inventoryItem", "checkInventoryItemsExist");
            }
            catch (Exception ex)
            {
                // Warning carries the full exception text, and the bare throw keeps the original
                // exception and stack for the caller; this catch is the only logging the blocking
                // path gets.
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<GetResult<InventoryItemDescriptor>>> GetBestInventoryItemMatchByPatternAsync(GetBestInventoryItemMatchByPatternRequest request)
        {
            // Returns a single GetResult-wrapped InventoryItemDescriptor; GetInventoryItemById
            // below uses the same response type, so callers can handle both replies alike.
            var t = _httpSender.PostAsync<Response<GetResult<InventoryItemDescriptor>>>(request, "inventory", "inventoryItem", "getBestInventoryItemMatchByPattern");
            t.ConfigureAwait(false);
            return t;
        }

        public Response<GetResult<InventoryItemDescriptor>> GetBestInventoryItemMatchByPattern(GetBestInventoryItemMatchByPatternRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<InventoryItemDescriptor>>>(request, "inventory", "inventoryItem", "getBestInventoryItemMatchByPattern");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<InventoryItemAvailabilityInLocationPageResult>> GetInventoryItemAvailabilityInLocationPageAsync(GetInventoryItemAvailabilityInLocationPageRequest request)
        {
            // Paged result type for availability in a location, parallel to the entry page
            // operation in the entry client.
            var t = _httpSender.PostAsync<Response<InventoryItemAvailabilityInLocationPageResult>>(request, "inventory", "inventoryItem", "getInventoryItemAvailabilityInLocationPage");
            t.ConfigureAwait(false);
            return t;
        }

        public Response<InventoryItemAvailabilityInLocationPageResult> GetInventoryItemAvailabilityInLocationPage(GetInventoryItemAvailabilityInLocationPageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<InventoryItemAvailabilityInLocationPageResult>>(request, "inventory", "inventoryItem", "getInventoryItemAvailabilityInLocationPage");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<GetResult<InventoryItemDescriptor>>> GetInventoryItemByIdAsync(GetInventoryItemByIdRequest request)
        {
            // Single-id lookup; for several ids at once, GetInventoryItemByIds below returns keyed
            // results in one call instead of repeated round trips.
            var t = _httpSender.PostAsync<Response<GetResult<InventoryItemDescriptor>>>(request, "inventory", "inventoryItem", "getInventoryItemById");
            t.ConfigureAwait(false);
            return t;
        }

        public Response<GetResult<InventoryItemDescriptor>> GetInventoryItemById(GetInventoryItemByIdRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<InventoryItemDescriptor>>>(request, "inventory", "inventoryItem", "getInventoryItemById");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<IList<KeyedResult<StockItem, InventoryItemDescriptor>>>> GetInventoryItemByIdsAsync(GetInventoryItemByIdsRequest request)
        {
            // Each descriptor is keyed by a StockItem rather than an int, so callers pair results
            // with their inputs through that key type.
            var t = _httpSender.PostAsync<Response<IList<KeyedResult<StockItem, InventoryItemDescriptor>>>>(request, "inventory", "inventoryItem", "getInventoryItemByIds");
            t.ConfigureAwait(false);
            return t;
        }

        public Response<IList<KeyedResult<StockItem, InventoryItemDescriptor>>> GetInventoryItemByIds(GetInventoryItemByIdsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<KeyedResult<StockItem, InventoryItemDescriptor>>>>(request, "inventory", "inventoryItem", "getInventoryItemByIds");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<IList<InventoryItemAvailableCostPrice>>> GetInventoryItemsAvailableCostPriceAsync(GetInventoryItemsAvailableCostPriceRequest request)
        {
            // Returns a list of InventoryItemAvailableCostPrice, whereas
            // GetInventoryItemStockPrices below returns one GetResult-wrapped
            // InventoryItemStockPricesInfo.
            var t = _httpSender.PostAsync<Response<IList<InventoryItemAvailableCostPrice>>>(request, "inventory", "inventoryItem", "getInventoryItemsAvailableCostPrice");
            t.ConfigureAwait(false);
            return t;
        }

        public Response<IList<InventoryItemAvailableCostPrice>> GetInventoryItemsAvailableCostPrice(GetInventoryItemsAvailableCostPriceRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<InventoryItemAvailableCostPrice>>>(request, "inventory", "inventoryItem", "getInventoryItemsAvailableCostPrice");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<GetResult<InventoryItemStockPricesInfo>>> GetInventoryItemStockPricesAsync(GetInventoryItemStockPricesRequest request)
        {
            // Stock prices come back wrapped in GetResult, the same wrapper the single-item
            // descriptor calls above use.
            var t = _httpSender.PostAsync<Response<GetResult<InventoryItemStockPricesInfo>>>(request, "inventory", "inventoryItem", "getInventoryItemStockPrices");
            t.ConfigureAwait(false);
            return t;
        }

        public Response<GetResult<InventoryItemStockPricesInfo>> GetInventoryItemStockPrices(GetInventoryItemStockPricesRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<InventoryItemStockPricesInfo>>>(request, "inventory", "inventoryItem", "getInventoryItemStockPrices");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<IList<InventoryItemDescriptor>>> LookupInventoryItemsAsync(LookupInventoryItemsRequest request)
        {
            // Lookup returns a plain IList of descriptors with no keys, unlike
            // GetInventoryItemByIds, so results carry no key to match them to the request.
            var t = _httpSender.PostAsync<Response<IList<InventoryItemDescriptor>>>(request, "inventory", "inventoryItem", "lookupInventoryItems");
            t.ConfigureAwait(false);
            return t;
        }

        public Response<IList<InventoryItemDescriptor>> LookupInventoryItems(LookupInventoryItemsRequest request)
        {
            try
            {
                // Final blocking call; like the others, its route must stay identical to the Async
                // variant's.
                return _httpSender.Post<Response<IList<InventoryItemDescriptor>>>(request, "inventory", "inventoryItem", "lookupInventoryItems");
            }
            catch (Exception ex)
            {
                // Logging happens only in this blocking path; exceptions from
                // LookupInventoryItemsAsync reach the awaiting caller unlogged.
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
