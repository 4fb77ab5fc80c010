/*
 * Command naming a sales order and an invoice for a payment transfer; both ids must be set.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients
{
    public class TransferSalesOrderPaymentToInvoiceCommand : ICommand
    {
        public required int InvoiceId { get; set; }

        public required int SalesOrderId { get; set; }
    }
}
