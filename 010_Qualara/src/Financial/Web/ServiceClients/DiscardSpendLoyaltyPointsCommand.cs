/*
 * Request to discard a spending of loyalty points: it names the customer actor, the point count,
 * and the id and kind of the target the points were spent on, all of which must be set.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class DiscardSpendLoyaltyPointsCommand : ICommandWithResult<DiscardSpendLoyaltyPointsResultKind>
{
    public required int CustomerActorId { get; set; }
    public required int Points { get; set; }
    public required int SpendingTargetEntityId { get; set; }
    public required LoyaltyPointsSpendingTargetKind SpendingTargetKind { get; set; }
}
