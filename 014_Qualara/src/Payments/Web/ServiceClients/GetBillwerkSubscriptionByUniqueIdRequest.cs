using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// Gets the atomic QUALARA subscription from Billwerk
/// </summary>
/// <remarks>
/// Handled in <see cref="GetBillwerkSubscriptionRequestHandler"/>
/// </remarks>
public class GetBillwerkSubscriptionByUniqueIdRequest : IRequest
{
    /// <summary>
    /// <see cref="BillwerkSubscription.UniqueId"/>
    /// </summary>
    public required Guid UniqueId { get; set; }
}
