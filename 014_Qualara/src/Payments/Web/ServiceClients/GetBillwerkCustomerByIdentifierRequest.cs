using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// Gets a Billwerk customer by its identifier
/// </summary>
/// <remarks>
/// Handled in <see cref="GetBillwerkCustomerByIdentifierRequestHandler"/>
/// </remarks>
public class GetBillwerkCustomerByIdentifierRequest : IRequest
{
    /// <summary>
    /// <see cref="BillwerkCustomer.UniqueId"/>
    /// </summary>
    public required string Identifier { get; set; }
}
