/*
 * Adds a Task-returning form of the single requisition summary query of the synchronous interface
 * it extends. The file uses a block-scoped namespace, unlike most neighbouring files.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.Financial.Web.ServiceClients
{
    public interface IFinancialStockConsumptionAdjustmentApiServiceAsyncClient : IFinancialStockConsumptionAdjustmentApiServiceClient
    {
        [MustUseReturnValue]
        Task<Qualara.Core.Contract.Api.Response.Response<FinancialStockConsumptionAdjustmentsRequisitionSummary>> GetFinancialStockConsumptionAdjustmentsRequisitionSummaryAsync(GetFinancialStockConsumptionAdjustmentsRequisitionSummaryRequest request);
    }
}
