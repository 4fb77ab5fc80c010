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
    internal class StockTransferApiServiceClient : WebClient<IStockTransferApiServiceAsyncClient>, IStockTransferApiServiceAsyncClient, IStockTransferApiServiceClient
    {
        public StockTransferApiServiceClient(WebClientConfiguration config, ILog<StockTransferApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }
        
        public override IStockTransferApiServiceAsyncClient Service
        {
            get { return this; }
        }
        
        /// <inheritDoc />
        public Task<Response<StockTransferPreconditionsResult>> CheckStockTransferPreconditionsAsync(CheckStockTransferPreconditionsRequest request) 
        {
            return _httpSender.PostAsync<Response<StockTransferPreconditionsResult>>(request, @"inventory", @"stockTransfer", @"checkStockTransferPreconditions");
        }
        
        /// <inheritDoc />
        public Response<StockTransferPreconditionsResult> CheckStockTransferPreconditions(CheckStockTransferPreconditionsRequest request)
        {
            try
            {
                	return _httpSender.Post<Response<StockTransferPreconditionsResult>>(request, @"inventory", @"stockTransfer", @"checkStockTransferPreconditions");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        
        /// <inheritDoc />
        public Task<Response<CreateResult>> CopyStockTransferEntryAsync(CopyStockTransferEntryCommand command) 
        {
            return _httpSender.PostAsync<Response<CreateResult>>(command, @"inventory", @"stockTransfer", @"copyStockTransferEntry");
        }
        
        /// <inheritDoc />
        public Response<CreateResult> CopyStockTransferEntry(CopyStockTransferEntryCommand command)
        {
            try
            {
                	return _httpSender.Post<Response<CreateResult>>(command, @"inventory", @"stockTransfer", @"copyStockTransferEntry");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        
        /// <inheritDoc />
        public Task<Response<CreateStockTransferResult>> CreateStockTransferAsync(CreateStockTransferCommand command) 
        {
            return _httpSender.PostAsync<Response<CreateStockTransferResult>>(command, @"inventory", @"stockTransfer", @"createStockTransfer");
        }
        
        /// <inheritDoc />
        public Response<CreateStockTransferResult> CreateStockTransfer(CreateStockTransferCommand command)
        {
            try
            {
                	return _httpSender.Post<Response<CreateStockTransferResult>>(command, @"inventory", @"stockTransfer", @"createStockTransfer");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        
        /// <inheritDoc />
        public Task<Response<CreateResult>> CreateStockTransferEntryAsync(CreateStockTransferEntryCommand command) 
        {
            return _httpSender.PostAsync<Response<CreateResult>>(command, @"inventory", @"stockTransfer", @"createStockTransferEntry");
        }
        
        /// <inheritDoc />
        public Response<CreateResult> CreateStockTransferEntry(CreateStockTransferEntryCommand command)
        {
            try
            {
                	return _httpSender.Post<Response<CreateResult>>(command, @"inventory", @"stockTransfer", @"createStockTransferEntry");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        
        /// <inheritDoc />
        public Task<Response<DeleteResultCode>> DeleteStockTransferEntryAsync(DeleteStockTransferEntryCommand command) 
        {
            return _httpSender.PostAsync<Response<DeleteResultCode>>(command, @"inventory", @"stockTransfer", @"deleteStockTransferEntry");
        }
        
        /// <inheritDoc />
        public Response<DeleteResultCode> DeleteStockTransferEntry(DeleteStockTransferEntryCommand command)
        {
            try
            {
                	return _httpSender.Post<Response<DeleteResultCode>>(command, @"inventory", @"stockTransfer", @"deleteStockTransferEntry");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        
        /// <inheritDoc />
        public Task<Response<GetListResult<OutOfStockTransferEntry>>> GetStockTransferEntriesOutOfStockAsync(GetStockTransferEntriesOutOfStockRequest request) 
        {
            return _httpSender.PostAsync<Response<GetListResult<OutOfStockTransferEntry>>>(request, @"inventory", @"stockTransfer", @"getStockTransferEntriesOutOfStock");
        }
        
        /// <inheritDoc />
        public Response<GetListResult<OutOfStockTransferEntry>> GetStockTransferEntriesOutOfStock(GetStockTransferEntriesOutOfStockRequest request)
        {
            try
            {
                	return _httpSender.Post<Response<GetListResult<OutOfStockTransferEntry>>>(request, @"inventory", @"stockTransfer", @"getStockTransferEntriesOutOfStock");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        
        /// <inheritDoc />
        public Task<Response<GetResult<StockTransferEntry>>> GetStockTransferEntryAsync(GetStockTransferEntryRequest request) 
        {
            return _httpSender.PostAsync<Response<GetResult<StockTransferEntry>>>(request, @"inventory", @"stockTransfer", @"getStockTransferEntry");
        }
        
        /// <inheritDoc />
        public Response<GetResult<StockTransferEntry>> GetStockTransferEntry(GetStockTransferEntryRequest request)
        {
            try
            {
                	return _httpSender.Post<Response<GetResult<StockTransferEntry>>>(request, @"inventory", @"stockTransfer", @"getStockTransferEntry");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        
        /// <inheritDoc />
        public Task<Response<GetStockTransferEntryPagedResult>> GetStockTransferEntryPageAsync(GetStockTransferEntryPageRequest request) 
        {
            return _httpSender.PostAsync<Response<GetStockTransferEntryPagedResult>>(request, @"inventory", @"stockTransfer", @"getStockTransferEntryPage");
        }
        
        /// <inheritDoc />
        public Response<GetStockTransferEntryPagedResult> GetStockTransferEntryPage(GetStockTransferEntryPageRequest request)
        {
            try
            {
                	return _httpSender.Post<Response<GetStockTransferEntryPagedResult>>(request, @"inventory", @"stockTransfer", @"getStockTransferEntryPage");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        
        /// <inheritDoc />
        public Task<Response<GetResult<StockTransferOperation>>> GetStockTransferOperationAsync(GetStockTransferOperationRequest request) 
        {
            return _httpSender.PostAsync<Response<GetResult<StockTransferOperation>>>(request, @"inventory", @"stockTransfer", @"getStockTransferOperation");
        }
        
        /// <inheritDoc />
        public Response<GetResult<StockTransferOperation>> GetStockTransferOperation(GetStockTransferOperationRequest request)
        {
            try
            {
                	return _httpSender.Post<Response<GetResult<StockTransferOperation>>>(request, @"inventory", @"stockTransfer", @"getStockTransferOperation");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        
        /// <inheritDoc />
        public Task<Response<GetResult<StockTransferOperation>>> GetStockTransferOperationByStockAppendixAsync(GetStockTransferOperationByStockAppendixRequest request) 
        {
            return _httpSender.PostAsync<Response<GetResult<StockTransferOperation>>>(request, @"inventory", @"stockTransfer", @"getStockTransferOperationByStockAppendix");
        }
        
        /// <inheritDoc />
        public Response<GetResult<StockTransferOperation>> GetStockTransferOperationByStockAppendix(GetStockTransferOperationByStockAppendixRequest request)
        {
            try
            {
                	return _httpSender.Post<Response<GetResult<StockTransferOperation>>>(request, @"inventory", @"stockTransfer", @"getStockTransferOperationByStockAppendix");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        
        /// <inheritDoc />
        public Task<Response<IList<StockDraftEntryToTransferOperation>>> GetStockTransferOperationIdsByStockDraftEntriesAsync(GetStockTransferOperationIdsByStockDraftEntriesRequest request) 
        {
            return _httpSender.PostAsync<Response<IList<StockDraftEntryToTransferOperation>>>(request, @"inventory", @"stockTransfer", @"getStockTransferOperationIdsByStockDraftEntries");
        }
        
        /// <inheritDoc />
        public Response<IList<StockDraftEntryToTransferOperation>> GetStockTransferOperationIdsByStockDraftEntries(GetStockTransferOperationIdsByStockDraftEntriesRequest request)
        {
            try
            {
                	return _httpSender.Post<Response<IList<StockDraftEntryToTransferOperation>>>(request, @"inventory", @"stockTransfer", @"getStockTransferOperationIdsByStockDraftEntries");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        
        /// <inheritDoc />
        public Task<Response<GetStockTransferOperationPagedResult>> GetStockTransferOperationPageAsync(GetStockTransferOperationPageRequest request) 
        {
            return _httpSender.PostAsync<Response<GetStockTransferOperationPagedResult>>(request, @"inventory", @"stockTransfer", @"getStockTransferOperationPage");
        }
        
        /// <inheritDoc />
        public Response<GetStockTransferOperationPagedResult> GetStockTransferOperationPage(GetStockTransferOperationPageRequest request)
        {
            try
            {
                	return _httpSender.Post<Response<GetStockTransferOperationPagedResult>>(request, @"inventory", @"stockTransfer", @"getStockTransferOperationPage");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        
        /// <inheritDoc />
        public Task<Response<Unit>> RebookStockTransferAsync(RebookStockTransferCommand command) 
        {
            return _httpSender.PostAsync<Response<Unit>>(command, @"inventory", @"stockTransfer", @"rebookStockTransfer");
        }
        
        /// <inheritDoc />
        public Response<Unit> RebookStockTransfer(RebookStockTransferCommand command)
        {
            try
            {
                	return _httpSender.Post<Response<Unit>>(command, @"inventory", @"stockTransfer", @"rebookStockTransfer");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        
        /// <inheritDoc />
        public Task<Response<Unit>> RejectStockTransferAsync(RejectStockTransferCommand command) 
        {
            return _httpSender.PostAsync<Response<Unit>>(command, @"inventory", @"stockTransfer", @"rejectStockTransfer");
        }
        
        /// <inheritDoc />
        public Response<Unit> RejectStockTransfer(RejectStockTransferCommand command)
        {
            try
            {
                	return _httpSender.Post<Response<Unit>>(command, @"inventory", @"stockTransfer", @"rejectStockTransfer");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        
        /// <inheritDoc />
        public Task<Response<RejectStockTransferEntriesForStockDraftEntriesResult>> RejectStockTransferEntriesForStockDraftEntriesAsync(RejectStockTransferEntriesForStockDraftEntriesCommand command) 
        {
            return _httpSender.PostAsync<Response<RejectStockTransferEntriesForStockDraftEntriesResult>>(command, @"inventory", @"stockTransfer", @"rejectStockTransferEntriesForStockDraftEntries");
        }
        
        /// <inheritDoc />
        public Response<RejectStockTransferEntriesForStockDraftEntriesResult> RejectStockTransferEntriesForStockDraftEntries(RejectStockTransferEntriesForStockDraftEntriesCommand command)
        {
            try
            {
                	return _httpSender.Post<Response<RejectStockTransferEntriesForStockDraftEntriesResult>>(command, @"inventory", @"stockTransfer", @"rejectStockTransferEntriesForStockDraftEntries");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        
        /// <inheritDoc />
        public Task<Response<RejectStockTransferEntryForStockDraftEntryResult>> RejectStockTransferEntryForStockDraftEntryAsync(RejectStockTransferEntryForStockDraftEntryCommand command) 
        {
            return _httpSender.PostAsync<Response<RejectStockTransferEntryForStockDraftEntryResult>>(command, @"inventory", @"stockTransfer", @"rejectStockTransferEntryForStockDraftEntry");
        }
        
        /// <inheritDoc />
        public Response<RejectStockTransferEntryForStockDraftEntryResult> RejectStockTransferEntryForStockDraftEntry(RejectStockTransferEntryForStockDraftEntryCommand command)
        {
            try
            {
                	return _httpSender.Post<Response<RejectStockTransferEntryForStockDraftEntryResult>>(command, @"inventory", @"stockTransfer", @"rejectStockTransferEntryForStockDraftEntry");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        
        /// <inheritDoc />
        public Task<Response<Unit>> UpdateStockTransferEntryAsync(UpdateStockTransferEntryCommand command) 
        {
            return _httpSender.PostAsync<Response<Unit>>(command, @"inventory", @"stockTransfer", @"updateStockTransferEntry");
        }
        
        /// <inheritDoc />
        public Response<Unit> UpdateStockTransferEntry(UpdateStockTransferEntryCommand command)
        {
            try
            {
                	return _httpSender.Post<Response<Unit>>(command, @"inventory", @"stockTransfer", @"updateStockTransferEntry");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
