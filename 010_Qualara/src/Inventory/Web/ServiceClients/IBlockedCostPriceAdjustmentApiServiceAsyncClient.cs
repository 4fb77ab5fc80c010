/*
 * Asynchronous client for blocked cost price adjustments that extends the synchronous interface,
 * so implementations supply both forms. Approve and decline return Unit as the payload, leaving
 * only the Response to report the outcome.
 */
using System.Threading.Tasks;

using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients
{
    public interface IBlockedCostPriceAdjustmentApiServiceAsyncClient : IBlockedCostPriceAdjustmentApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<Unit>> ApproveBlockedCostPriceAdjustmentsAsync(ApproveBlockedCostPriceAdjustmentsCommand command);

        [MustUseReturnValue]
        Task<Response<Unit>> DeclineBlockedCostPriceAdjustmentsAsync(DeclineBlockedCostPriceAdjustmentsCommand command);

        /// <summary>
        /// The single lookup wraps its item in GetResult.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<GetResult<BlockedCostPriceAdjustment>>> GetBlockedCostPriceAdjustmentAsync(GetBlockedCostPriceAdjustmentRequest request);

        /// <summary>
        /// The page call returns a dedicated paged result.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<BlockedCostPriceAdjustmentPagedResult>> GetBlockedCostPriceAdjustmentPageAsync(GetBlockedCostPriceAdjustmentPageRequest request);
    }
}
