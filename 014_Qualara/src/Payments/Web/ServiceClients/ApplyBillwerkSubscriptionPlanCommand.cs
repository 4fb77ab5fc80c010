using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// Moves the subscription <see cref="SubscriptionUniqueId"/> to the plan <see cref="PlanUniqueId"/>.
/// </summary>
public class ApplyBillwerkSubscriptionPlanCommand : ICommand
{
    public required Guid SubscriptionUniqueId { get; set; }
    public required Guid PlanUniqueId { get; set; }
}
