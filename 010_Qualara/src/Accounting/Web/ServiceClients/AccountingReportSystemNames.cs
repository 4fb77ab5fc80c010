/*
 * System names that identify accounting reports. Five values carry the "Accounting." prefix and
 * five are bare names. VatReport is stored as "VatSettlement", not as its own constant name.
 */
namespace Qualara.Accounting.Web.ServiceClients
{
    public static class AccountingReportSystemNames
    {
        public const string Accounts = "Accounts";
        public const string Balance = "Balance";
        public const string BookingOperationEntries = "Accounting.BookingOperationEntries";
        public const string EndOfYearOperationEntries = "Accounting.EndOfYearOperationEntries";
        public const string ImportDraft = "Accounting.ImportDraft";
        public const string ReminderOperation = "Accounting.ReminderOperation";
        public const string ReminderOperationLight = "Accounting.ReminderOperationLight";
        public const string VatBalance = "VatBalance";
        /// <summary>
        /// Referred to in code as VatReport, but the stored value is "VatSettlement".
        /// </summary>
        public const string VatReport = "VatSettlement";
        public const string VatSettlementDirect = "VatSettlementDirect";
    }
}
