using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// Creates a plan for a website / host name that customers use to approve the subscriptions 
/// before performing the payment
/// </summary>
/// <remarks>
/// Handled in <see cref="CreateBillwerkPlanCommandHandler"/>
/// </remarks>
public class CreateBillwerkPlanCommand : ICommand
{
    /// <summary>
    /// <see cref="BillwerkPlan.Name"/>
    /// </summary>
    public required string Name { get; set; }

    /// <summary>
    /// <see cref="BillwerkPlan.UniqueId"/>
    /// </summary>
    public required Guid UniqueId { get; set; }
}
