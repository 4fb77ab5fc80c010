using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// Check for the existence of several subscriptions UniquieId identifiers in a single request. Arbitrary 
/// amount of identifiers up to 100 is acceptable.
/// </summary>
/// <remarks>
/// Handled with <see cref="CheckBillwerkSubscriptionsApprovalStateRequestHandler"/>
/// </remarks>
public class CheckBillwerkSubscriptionsApprovalStateRequest : IRequest
{
    /// <summary>
    /// Maximum size is 100. Only existing subscriptions are checked.
    /// </summary>
    /// <remarks>
    /// <see cref="BillwerkSubscription.UniqueId"/>
    /// </remarks>
    public required IReadOnlyList<Guid> UniqueIds { get; set; }
}
