using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// Gets the plan from Billwerk that has been recorded previously in 
/// <see cref="CreateBillwerkPlanCommand"/> and <see cref="BillwerkPlan"/>
/// </summary>
/// <remarks>
/// Handled by <see cref="GetBillwerkPlanFromBillwerkRequestHandler"/>
/// </remarks>
public class GetBillwerkPlanFromBillwerkRequest : IRequest
{
    /// <summary>
    /// <see cref="BillwerkPlan.Handle"/>
    /// </summary>
    public required string Handle { get; set; }
}
