using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// Gets the plan from Billwerk by specifying a qualara-assigned unique ID, or null if there was no plan
/// created with the given ID
/// </summary>
/// <remarks>
/// Handled in <see cref="GetBillwerkPlanByUniqueIdRequestHandler"/>
/// </remarks>
public class GetBillwerkPlanByUniqueIdRequest : IRequest
{
    /// <summary>
    /// <see cref="BillwerkPlan.UniqueId"/>
    /// </summary>
    public required Guid UniqueId { get; set; }
}
