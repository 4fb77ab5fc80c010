using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// Creates a subscription for a website / host name that customers in the current menu use
/// to approve for approving the subscriptions before performing the payment
/// </summary>
/// <remarks>
/// Handled in <see cref="CreateBillwerkSubscriptionCommandHandler"/>
/// </remarks>
public class CreateBillwerkSubscriptionCommand : ICommand
{
    /// <summary>
    /// <see cref="BillwerkCustomer.UniqueId"/>
    /// </summary>
    public required string CustomerIdentifier { get; set; }

    /// <summary>
    /// Allows checking pregenerated useless handles. They don't break the business logic, but
    /// enables unit and flow testing.
    /// </summary>
    public Optional<string> ExistingHandle { get; set; }

    /// <summary>
    /// <see cref="BillwerkPlan.UniqueId"/>
    /// </summary>
    public required Guid PlanUniqueId { get; set; }

    /// <summary>
    /// <see cref="BillwerkSubscription.UniqueId"/>
    /// </summary>
    public required Guid UniqueId { get; set; }
}
