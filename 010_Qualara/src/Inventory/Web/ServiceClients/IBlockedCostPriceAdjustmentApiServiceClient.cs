/*
 * Synchronous client for blocked cost price adjustments. Approve and decline take commands and
 * carry Unit, while a single lookup returns GetResult and paging a dedicated paged result type.
 */
using System.Text.Json;

using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Streams;

namespace Qualara.Inventory.Web.ServiceClients
{
    public interface IBlockedCostPriceAdjustmentApiServiceClient
    {
        /// <summary>
        /// Approve and decline share the same shape and differ only in their command types.
        /// </summary>
        [MustUseReturnValue]
        Response<Unit> ApproveBlockedCostPriceAdjustments(ApproveBlockedCostPriceAdjustmentsCommand command);

        [MustUseReturnValue]
        Response<Unit> DeclineBlockedCostPriceAdjustments(DeclineBlockedCostPriceAdjustmentsCommand command);

        [MustUseReturnValue]
        Response<GetResult<BlockedCostPriceAdjustment>> GetBlockedCostPriceAdjustment(GetBlockedCostPriceAdjustmentRequest request);

        [MustUseReturnValue]
        Response<BlockedCostPriceAdjustmentPagedResult> GetBlockedCostPriceAdjustmentPage(GetBlockedCostPriceAdjustmentPageRequest request);
    }
}
