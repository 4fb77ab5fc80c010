using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// Check for the existence and of a subscription with UniqueId identifier and whether it's approved
/// by the user
/// </summary>
/// <remarks>
/// Handled with <see cref="CheckBillwerkSubscriptionApprovalStateRequestHandler"/>
/// </remarks>
public class CheckBillwerkSubscriptionApprovalStateRequest : IRequest
{
    /// <summary>
    /// <see cref="BillwerkSubscription.UniqueId"/>
    /// </summary>
    public required Guid UniqueId { get; set; }
}
