/*
 * Carries the result kind of a sales order payment to invoice transfer.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public class TransferSalesOrderPaymentToInvoiceResult
    {
        public TransferSalesOrderPaymentToInvoiceResultKind ResultKind { get; set; }
    }
}
