/*
 * Synchronous cost price recalculation client. Enqueueing for a category returns Unit, and the
 * context lookup returns a dedicated result type.
 */
using System.Text.Json;

using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Streams;

namespace Qualara.Inventory.Web.ServiceClients
{
    public interface ICostPriceRecalculationApiServiceClient
    {
        [MustUseReturnValue]
        Response<Unit> EnqueueCostPriceRecalculationForCategory(EnqueueCostPriceRecalculationForCategoryCommand command);

        /// <summary>
        /// The context is fetched per product, where enqueueing works per category.
        /// </summary>
        [MustUseReturnValue]
        Response<GetProductCostPriceCalculationContextResult> GetProductCostPriceCalculationContext(GetProductCostPriceCalculationContextRequest request);
    }
}
