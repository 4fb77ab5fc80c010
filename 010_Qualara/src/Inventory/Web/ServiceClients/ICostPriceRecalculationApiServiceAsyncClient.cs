/*
 * Asynchronous cost price recalculation client that extends the synchronous interface. One command
 * enqueues recalculation for a category and returns Unit, and one request fetches a product's
 * calculation context.
 */
using System.Threading.Tasks;

using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients
{
    public interface ICostPriceRecalculationApiServiceAsyncClient : ICostPriceRecalculationApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<Unit>> EnqueueCostPriceRecalculationForCategoryAsync(EnqueueCostPriceRecalculationForCategoryCommand command);

        [MustUseReturnValue]
        Task<Response<GetProductCostPriceCalculationContextResult>> GetProductCostPriceCalculationContextAsync(GetProductCostPriceCalculationContextRequest request);
    }
}
