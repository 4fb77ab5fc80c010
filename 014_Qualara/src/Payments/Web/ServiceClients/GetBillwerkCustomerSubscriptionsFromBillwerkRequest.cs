using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// Gets subscriptions from Billwerk that have been recorded previously for a given customer 
/// in <see cref="CreateBillwerkCustomerCommandHandler"/>
/// </summary>
/// <remarks>
/// Handled by <see cref="GetBillwerkCustomerSubscriptionsFromBillwerkRequestHandler"/>
/// </remarks>
public class GetBillwerkCustomerSubscriptionsFromBillwerkRequest : IRequest
{
    /// <summary>
    /// <see cref="BillwerkCustomer.Identifier"/>
    /// </summary>
    public required string CustomerIdentifier { get; set; }
}
