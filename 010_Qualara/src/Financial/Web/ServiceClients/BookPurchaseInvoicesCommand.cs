/*
 * Command carrying a required list of purchase invoice ids to book.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class BookPurchaseInvoicesCommand : ICommand
{
    public required IList<int> PurchaseInvoiceIds { get; set; }
}
