/*
 * Command naming, by a required id, the invoice whose payment is to be captured.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class CapturePaymentCommand : ICommand
{
    public required int InvoiceId { get; set; }
}
