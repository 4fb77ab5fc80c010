using Qualara.Core.Contract.Api.Batching;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Command to spend a customer's loyalty points. All four members are required. The target is
/// identified jointly by SpendingTargetKind and SpendingTargetEntityId, and the result type is
/// SpendLoyaltyPointsResult.
/// </summary>
public class SpendLoyaltyPointsCommand : ICommandWithResult<SpendLoyaltyPointsResult>
{
    public required int CustomerActorId { get; set; }
    public required int Points { get; set; }
    public required int SpendingTargetEntityId { get; set; }
    public required LoyaltyPointsSpendingTargetKind SpendingTargetKind { get; set; }
}
