/*
 * Financial entity type names; each string is identical to its member name, for example
 * SalesOrderQuote.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public static class FinancialEntityTypes
    {
        public const string Invoice = "Invoice";
        public const string PurchaseInvoice = "PurchaseInvoice";
        public const string SalesOrder = "SalesOrder";
        public const string SalesOrderQuote = "SalesOrderQuote";
    }
}
