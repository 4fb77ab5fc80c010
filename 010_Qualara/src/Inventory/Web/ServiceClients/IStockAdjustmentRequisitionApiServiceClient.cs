/*
 * Declares one blocking call that fetches a page of stock adjustment requisitions as a
 * StockAdjustmentRequisitionsPagedResult from a page request.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients
{
    public interface IStockAdjustmentRequisitionApiServiceClient
    {
        [MustUseReturnValue]
        Response<StockAdjustmentRequisitionsPagedResult> GetStockAdjustmentRequisitionsPage(
            GetStockAdjustmentRequisitionsPageRequest request);
    }
}
