/*
 * Adds the task-returning stock consumption adjustment check to the inherited blocking contract;
 * both forms take a CheckPosStockConsumptionAdjustmentsRequest and return a
 * CheckPosStockConsumptionAdjustmentsResult inside a Response.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.PointOfSale.Web.ServiceClients;

public interface IPosStockConsumptionAdjustmentApiServiceAsyncClient : IPosStockConsumptionAdjustmentApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<CheckPosStockConsumptionAdjustmentsResult>> CheckStockConsumptionAdjustmentsAsync(CheckPosStockConsumptionAdjustmentsRequest request);
}
