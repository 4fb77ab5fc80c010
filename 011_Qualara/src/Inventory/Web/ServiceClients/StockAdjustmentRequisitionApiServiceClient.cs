/*
 * Client for one paged query on stock adjustment requisitions, offered as an async and a blocking
 * method. Both post the request to _httpSender under "inventory", "stockAdjustmentRequisition" and
 * "getStockAdjustmentRequisitionsPage".
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System;
using System.Threading.Tasks;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Service returns this instance, so the async interface and the blocking interface are served
    /// by the same object.
    /// </summary>
    internal class StockAdjustmentRequisitionApiServiceClient :
       Qualara.Core.Contract.WebClient.WebClient<IStockAdjustmentRequisitionApiServiceAsyncClient>, IStockAdjustmentRequisitionApiServiceAsyncClient, IStockAdjustmentRequisitionApiServiceClient
    {
        public StockAdjustmentRequisitionApiServiceClient(WebClientConfiguration config, ILog<StockAdjustmentRequisitionApiServiceClient> log, IHttpSender httpSender)
              : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Used for the async pattern
        /// </summary>
        public override IStockAdjustmentRequisitionApiServiceAsyncClient Service { get { return this; } }


    #region SyncRegion 

        public async Task<Response<StockAdjustmentRequisitionsPagedResult>> GetStockAdjustmentRequisitionsPageAsync(GetStockAdjustmentRequisitionsPageRequest request)
    {

        // Exceptions from PostAsync reach the caller through the task without being logged.
        var result = await _httpSender.PostAsync<Response<StockAdjustmentRequisitionsPagedResult>>(request, "inventory", "stockAdjustmentRequisition", "getStockAdjustmentRequisitionsPage").ConfigureAwait(false);

        return result;
    }

    public Response<StockAdjustmentRequisitionsPagedResult> GetStockAdjustmentRequisitionsPage(GetStockAdjustmentRequisitionsPageRequest request)
    {
        try
        {
            return _httpSender.Post<Response<StockAdjustmentRequisitionsPagedResult>>(request, "inventory", "stockAdjustmentRequisition", "getStockAdjustmentRequisitionsPage");
        }
        catch (Exception ex)
        {
            // Only the blocking path writes a warning. It rethrows afterwards, so the caller still
            // has to handle the failure.
            _log.Warn(ex.ToString());
            throw;
        }

    }

    #endregion

    }
}
