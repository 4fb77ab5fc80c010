using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// Gets the invoice from Billwerk for a given ID that's assigned by Billwerk
/// </summary>
/// <remarks>
/// Handled in <see cref="GetBillwerkInvoiceRequestHandler"/>
/// </remarks>
public class GetBillwerkInvoiceRequest : IRequest
{
    /// <summary>
    /// <see cref="BillwerkInvoice.Id"/>
    /// </summary>
    public required int Id { get; set; }
}
