/*
 * Declares the blocking client contract for loyalty point operations. Each method takes one
 * command or request object and returns its outcome wrapped in a Response. Unit stands in where no
 * data comes back. Every member carries MustUseReturnValue.
 */
using System;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients
{
    public interface ILoyaltyPointsApiServiceClient
    {
        [MustUseReturnValue]
        Response<DiscardSpendLoyaltyPointsResultKind> DiscardSpendLoyaltyPoints(DiscardSpendLoyaltyPointsCommand command);

        [MustUseReturnValue]
        Response<Unit> EnqueueUpdateLoyaltyPointCountsForAllActors(EnqueueUpdateLoyaltyPointCountsForAllActorsCommand command);

        /// <summary>
        /// Unlike the other members, this returns a ResponseList of KeyedResult items. Each one
        /// pairs a Guid key with an int value, so every estimated count arrives alongside the Guid
        /// it belongs to.
        /// </summary>
        [MustUseReturnValue]
        ResponseList<KeyedResult<Guid, int>> GetEstimatedLoyaltyPoints(GetEstimatedLoyaltyPointsRequest request);

        [MustUseReturnValue]
        Response<int> GetLoyaltyPoints(GetLoyaltyPointsRequest request);

        [MustUseReturnValue]
        Response<LoyaltyPointsReceivedPageResult> GetReceivedLoyaltyPointsPage(GetReceivedLoyaltyPointsPageRequest request);

        [MustUseReturnValue]
        Response<LoyaltyPointsSpentPageResult> GetSpentLoyaltyPointsPage(GetSpentLoyaltyPointsPageRequest request);

        [MustUseReturnValue]
        Response<SpendLoyaltyPointsResult> SpendLoyaltyPoints(SpendLoyaltyPointsCommand command);

        [MustUseReturnValue]
        Response<LoyaltyPointsResult> TryApplyLoyaltyPoints(TryApplyLoyaltyPointsCommand command);
    }
}
