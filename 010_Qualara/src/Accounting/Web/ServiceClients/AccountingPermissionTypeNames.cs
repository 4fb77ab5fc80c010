/*
 * Permission names for accounting operations, in two formats. The financial period entries are
 * lower-case strings separated by dots, and the rest are "Accounting." followed by the operation
 * name in Pascal case.
 */
namespace Qualara.Accounting.Web.ServiceClients
{
    /// <summary>
    /// Accounting app operation permission type names.
    /// </summary>
    public static class AccountingPermissionTypeNames
    {
        public const string BookInClosedFinancialPeriodOrPartPermission = "book.in.closed.financia.period.or.part";
        public const string CloseOpenFinancialPeriodsPermission = "close.open.financial.periods";
        /// <summary>
        /// From this entry on, values take the form "Accounting." followed by the operation name.
        /// </summary>
        public const string CreateDraftEntry = "Accounting.CreateDraftEntry";
        public const string ManageRecurringAppendices = "Accounting.ManageRecurringAppendices";
        public const string ReverseFinancialAppendix = "Accounting.ReverseFinancialAppendix";
        public const string UseGiftCardFromDifferentOu = "Accounting.UseGiftCardFromDifferentOU";
    }
}
