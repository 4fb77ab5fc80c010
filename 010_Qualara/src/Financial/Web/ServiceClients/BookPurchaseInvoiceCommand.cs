/*
 * Command naming one purchase invoice to book, by a required id.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class BookPurchaseInvoiceCommand : ICommand
{
    public required int PurchaseInvoiceId { get; set; }
}
