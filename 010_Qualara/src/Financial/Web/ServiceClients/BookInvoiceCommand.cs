/*
 * Command naming one invoice to book, by a required id.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class BookInvoiceCommand : ICommand
{
    public required int InvoiceId { get; set; }
}
