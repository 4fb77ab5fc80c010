/*
 * Command that names one Billwerk invoice by required id, so its sync is retried.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Payments.Web.ServiceClients;

public class RetryBillwerkInvoiceSyncCommand : ICommand
{
    public required int InvoiceId { get; set; }
}
