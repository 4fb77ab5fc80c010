/*
 * Declares one blocking query that takes a requisition summary request and returns a
 * FinancialStockConsumptionAdjustmentsRequisitionSummary inside a Response.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.Financial.Web.ServiceClients
{
    public interface IFinancialStockConsumptionAdjustmentApiServiceClient
    {
        [MustUseReturnValue]
        Qualara.Core.Contract.Api.Response.Response<FinancialStockConsumptionAdjustmentsRequisitionSummary> GetFinancialStockConsumptionAdjustmentsRequisitionSummary(GetFinancialStockConsumptionAdjustmentsRequisitionSummaryRequest request);
    }
}
