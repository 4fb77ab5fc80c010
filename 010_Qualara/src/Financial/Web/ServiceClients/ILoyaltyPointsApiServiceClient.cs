/*
 * Declares the loyalty-points client. It reads a balance and estimates, tries to apply points,
 * spends points and discards a spend, queues a recount for all actors, and pages through spent and
 * received point records. Estimates come back keyed by Guid with an int value, so each estimate is
 * matched by its key and not by its position.
 */
using System;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// These members return Response values directly, so callers through this interface block.
/// </summary>
public interface ILoyaltyPointsApiServiceClient
{
    [MustUseReturnValue]
    Response<int> GetLoyaltyPoints(GetLoyaltyPointsRequest request);
    
    /// <summary>
    /// This is the only member in these clients that returns ResponseList instead of Response, so
    /// callers must handle a different wrapper here and in its async twin.
    /// </summary>
    [MustUseReturnValue]
    ResponseList<KeyedResult<Guid, int>> GetEstimatedLoyaltyPoints(GetEstimatedLoyaltyPointsRequest request);

    /// <summary>
    /// TryApply and Spend return distinct result types, and DiscardSpend returns a result kind, so
    /// the outcome of each step is read from its own payload.
    /// </summary>
    [MustUseReturnValue]
    Response<LoyaltyPointsResult> TryApplyLoyaltyPoints(TryApplyLoyaltyPointsCommand command);

    [MustUseReturnValue]
    Response<SpendLoyaltyPointsResult> SpendLoyaltyPoints(SpendLoyaltyPointsCommand command);
    
    [MustUseReturnValue]
    Response<DiscardSpendLoyaltyPointsResultKind> DiscardSpendLoyaltyPoints(DiscardSpendLoyaltyPointsCommand command);

    /// <summary>
    /// Returns Unit, so no recount figures come back through this call.
    /// </summary>
    [MustUseReturnValue]
    Response<Unit> EnqueueUpdateLoyaltyPointCountsForAllActors(
        EnqueueUpdateLoyaltyPointCountsForAllActorsCommand command);

    [MustUseReturnValue]
    Response<LoyaltyPointsSpentPageResult> GetSpentLoyaltyPointsPage(GetSpentLoyaltyPointsPageRequest request);
    
    [MustUseReturnValue]
    Response<LoyaltyPointsReceivedPageResult> GetReceivedLoyaltyPointsPage(GetReceivedLoyaltyPointsPageRequest request);
}

/// <summary>
/// Adds a Task-returning ...Async twin of each inherited member; implementers must supply both.
/// </summary>
public interface ILoyaltyPointsApiServiceAsyncClient : ILoyaltyPointsApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<int>> GetLoyaltyPointsAsync(GetLoyaltyPointsRequest request);

    /// <summary>
    /// The async twin keeps the ResponseList wrapper inside the Task.
    /// </summary>
    [MustUseReturnValue]
    Task<ResponseList<KeyedResult<Guid, int>>> GetEstimatedLoyaltyPointsAsync(GetEstimatedLoyaltyPointsRequest request);

    [MustUseReturnValue]
    Task<Response<LoyaltyPointsResult>> TryApplyLoyaltyPointsAsync(TryApplyLoyaltyPointsCommand command);

    [MustUseReturnValue]
    Task<Response<SpendLoyaltyPointsResult>> SpendLoyaltyPointsAsync(SpendLoyaltyPointsCommand command);

    [MustUseReturnValue]
    Task<Response<DiscardSpendLoyaltyPointsResultKind>> DiscardSpendLoyaltyPointsAsync(DiscardSpendLoyaltyPointsCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> EnqueueUpdateLoyaltyPointCountsForAllActorsAsync(
        EnqueueUpdateLoyaltyPointCountsForAllActorsCommand command);

    [MustUseReturnValue]
    Task<Response<LoyaltyPointsSpentPageResult>> GetSpentLoyaltyPointsPageAsync(GetSpentLoyaltyPointsPageRequest request);

    [MustUseReturnValue]
    Task<Response<LoyaltyPointsReceivedPageResult>> GetReceivedLoyaltyPointsPageAsync(GetReceivedLoyaltyPointsPageRequest request);
}
