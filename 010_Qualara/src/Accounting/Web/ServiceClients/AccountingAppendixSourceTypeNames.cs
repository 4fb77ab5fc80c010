/*
 * String names for accounting appendix source types, listed alphabetically. Apart from
 * AccountingAppendix, each value equals the name of an AccountingAppendixSourceKind member, so
 * renaming a member in one place breaks the match with the other.
 */
namespace Qualara.Accounting.Web.ServiceClients
{
    public static class AccountingAppendixSourceTypeNames
    {
        /// <summary>
        /// This is the only entry with no matching AccountingAppendixSourceKind member.
        /// </summary>
        public const string AccountingAppendix = "AccountingAppendix";
        public const string BillwerkPayment = "BillwerkPayment";
        public const string Dispatch = "Dispatch";
        public const string EPayPayment = "EPayPayment";
        public const string Invoice = "Invoice";
        public const string OutgoingPayment = "OutgoingPayment";
        public const string PurchaseInvoice = "PurchaseInvoice";
        public const string RecurringAppendix = "RecurringAppendix";
        public const string Settlement = "Settlement";
        public const string StockConsumption = "StockConsumption";
    }
}
