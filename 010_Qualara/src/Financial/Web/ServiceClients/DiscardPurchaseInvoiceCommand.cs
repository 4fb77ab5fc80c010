/*
 * Request to discard one purchase invoice, identified only by its id.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class DiscardPurchaseInvoiceCommand : ICommand
{
    public required int PurchaseInvoiceId { get; set; }
}
