/*
 * Request to discard one invoice, identified only by its id.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class DiscardInvoiceCommand : ICommand
{
    public required int InvoiceId { get; set; }
}
