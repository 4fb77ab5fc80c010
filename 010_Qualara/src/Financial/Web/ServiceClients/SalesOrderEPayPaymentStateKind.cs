/*
 * Lists the states of a sales order e-payment: booked, transferred to invoice, or captured.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum SalesOrderEPayPaymentStateKind
{
    Booked = 1,
    TransferredToInvoice = 2,
    Captured = 3,
}
