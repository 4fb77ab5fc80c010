/*
 * Source type names for financial appendices. Each string equals its member name, so Invoice here
 * holds the same text as FinancialEntityTypes.Invoice.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public static class FinancialAppendixSourceTypeNames
    {
        public const string Dispatch = "Dispatch";
        public const string EPayPayment = "EPayPayment";
        public const string Invoice = "Invoice";
        public const string OutgoingPayment = "OutgoingPayment";
        public const string PurchaseInvoice = "PurchaseInvoice";
        public const string StockConsumption = "StockConsumption";
    }
}
