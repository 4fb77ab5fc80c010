// Generated
#nullable disable

using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Requests that a payment be registered on one invoice from an e-payment transaction.
/// </summary>
public class RegisterPaymentOnInvoiceCommand : ICommand
{
    /// <summary>
    /// Held as a long, unlike the int invoice Id.
    /// </summary>
    public required long EPayTransactionId { get; set; }

    public required int InvoiceId { get; set; }
}
