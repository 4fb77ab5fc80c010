/*
 * Sources an accounting appendix can come from; the values run 1 to 9 in the order declared.
 */
namespace Qualara.Accounting.Web.ServiceClients
{
    public enum AccountingAppendixSourceKind
    {
        Dispatch = 1,
        EPayPayment,
        PurchaseInvoice,
        Invoice,
        OutgoingPayment,
        StockConsumption,
        Settlement,
        BillwerkPayment,
        RecurringAppendix
    }
}
