/*
 * Command carrying the required purchase invoice id, which object initializers must set.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class RetryPurchaseInvoiceAccountingBookingCommand : ICommand
{
    public required int PurchaseInvoiceId { get; set; }
}
