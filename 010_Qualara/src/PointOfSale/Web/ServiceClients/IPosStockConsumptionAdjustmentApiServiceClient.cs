/*
 * Declares the blocking stock consumption adjustment check, which returns its own result type in a
 * Response; the async client interface extends it.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.PointOfSale.Web.ServiceClients;

public interface IPosStockConsumptionAdjustmentApiServiceClient
{
    [MustUseReturnValue]
    Response<CheckPosStockConsumptionAdjustmentsResult> CheckStockConsumptionAdjustments(CheckPosStockConsumptionAdjustmentsRequest request);
}
