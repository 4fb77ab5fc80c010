using System;
using System.Collections.Generic;
using System.Web;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using Qualara.Inventory.Web.ServiceClients;
using System.Threading.Tasks;

namespace Qualara.Inventory.Web.ServiceClients
{
    internal class StockSummaryApiServiceClient : WebClient<IStockSummaryApiServiceAsyncClient>, IStockSummaryApiServiceAsyncClient, IStockSummaryApiServiceClient
    {
        public StockSummaryApiServiceClient(WebClientConfiguration config, ILog<StockSummaryApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }
        
        public override IStockSummaryApiServiceAsyncClient Service
        {
            get { return this; }
        }
        
        /// <inheritDoc />
        public Task<Response<GetResult<ProductAvailabilityOverview>>> GetProductAvailabilityOverviewAsync(GetProductAvailabilityOverviewRequest request) 
        {
            return _httpSender.PostAsync<Response<GetResult<ProductAvailabilityOverview>>>(request, @"inventory", @"stockSummary", @"getProductAvailabilityOverview");
        }
        
        /// <inheritDoc />
        public Response<GetResult<ProductAvailabilityOverview>> GetProductAvailabilityOverview(GetProductAvailabilityOverviewRequest request)
        {
            try
            {
                	return _httpSender.Post<Response<GetResult<ProductAvailabilityOverview>>>(request, @"inventory", @"stockSummary", @"getProductAvailabilityOverview");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        
        /// <inheritDoc />
        public Task<Response<List<StockItemAvailabilityOverview>>> GetProductsAvailabilityOverviewAsync(GetProductsAvailabilityOverviewRequest request) 
        {
            return _httpSender.PostAsync<Response<List<StockItemAvailabilityOverview>>>(request, @"inventory", @"stockSummary", @"getProductsAvailabilityOverview");
        }
        
        /// <inheritDoc />
        public Response<List<StockItemAvailabilityOverview>> GetProductsAvailabilityOverview(GetProductsAvailabilityOverviewRequest request)
        {
            try
            {
                	return _httpSender.Post<Response<List<StockItemAvailabilityOverview>>>(request, @"inventory", @"stockSummary", @"getProductsAvailabilityOverview");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        
        /// <inheritDoc />
        public Task<Response<List<GetProductStockSummaryResultItem>>> GetProductStockSummaryAsync(GetProductStockSummaryRequest request) 
        {
            return _httpSender.PostAsync<Response<List<GetProductStockSummaryResultItem>>>(request, @"inventory", @"stockSummary", @"getProductStockSummary");
        }
        
        /// <inheritDoc />
        public Response<List<GetProductStockSummaryResultItem>> GetProductStockSummary(GetProductStockSummaryRequest request)
        {
            try
            {
                	return _httpSender.Post<Response<List<GetProductStockSummaryResultItem>>>(request, @"inventory", @"stockSummary", @"getProductStockSummary");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        
        /// <inheritDoc />
        public Task<Response<ProductStockSummaryPageResult>> GetProductStockSummaryPageAsync(GetProductStockSummaryPageRequest request) 
        {
            return _httpSender.PostAsync<Response<ProductStockSummaryPageResult>>(request, @"inventory", @"stockSummary", @"getProductStockSummaryPage");
        }
        
        /// <inheritDoc />
        public Response<ProductStockSummaryPageResult> GetProductStockSummaryPage(GetProductStockSummaryPageRequest request)
        {
            try
            {
                	return _httpSender.Post<Response<ProductStockSummaryPageResult>>(request, @"inventory", @"stockSummary", @"getProductStockSummaryPage");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        
        /// <inheritDoc />
        public Task<Response<SimpleStockSummaryResult>> GetSimpleProductStockSummaryAsync(GetSimpleProductStockSummaryRequest request) 
        {
            return _httpSender.PostAsync<Response<SimpleStockSummaryResult>>(request, @"inventory", @"stockSummary", @"getSimpleProductStockSummary");
        }
        
        /// <inheritDoc />
        public Response<SimpleStockSummaryResult> GetSimpleProductStockSummary(GetSimpleProductStockSummaryRequest request)
        {
            try
            {
                	return _httpSender.Post<Response<SimpleStockSummaryResult>>(request, @"inventory", @"stockSummary", @"getSimpleProductStockSummary");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        
        /// <inheritDoc />
        public Task<Response<StockItemsReservedSummaryResult>> GetStockItemsReservedSummaryAsync(GetStockItemsReservedSummaryRequest request) 
        {
            return _httpSender.PostAsync<Response<StockItemsReservedSummaryResult>>(request, @"inventory", @"stockSummary", @"getStockItemsReservedSummary");
        }
        
        /// <inheritDoc />
        public Response<StockItemsReservedSummaryResult> GetStockItemsReservedSummary(GetStockItemsReservedSummaryRequest request)
        {
            try
            {
                	return _httpSender.Post<Response<StockItemsReservedSummaryResult>>(request, @"inventory", @"stockSummary", @"getStockItemsReservedSummary");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
