/*
 * Lists the accounting flow kinds of a purchase invoice: main, stock consumption and payment.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum PurchaseInvoiceAccountingFlowKind
{
    Main = 1,
    StockConsumption = 2,
    Payment = 3,
}
