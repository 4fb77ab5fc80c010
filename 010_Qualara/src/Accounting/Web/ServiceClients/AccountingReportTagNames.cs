/*
 * Tag system names used to group accounting reports under a menu. The menu name starts with
 * "Actors." and all the tags start with "Accounting.". The BookingOperationEntries and
 * EndOfYearOperationEntries tags have the same strings as the report system names of the same
 * name.
 */
namespace Qualara.Accounting.Web.ServiceClients
{
    /// <summary>
    /// Accounting report tag names.
    /// </summary>
    public static class AccountingReportTagNames
    {
        /// <summary>
        /// This is the only value here that does not start with "Accounting.".
        /// </summary>
        public const string AccountingReportMenuSystemName = "Actors.Accounting";
        public const string AccountsTagSystemName = "Accounting.Accounts";
        public const string BookingOperationEntriesTagSystemName = "Accounting.BookingOperationEntries";
        public const string DraftEntriesTagSystemName = "Accounting.DraftEntries";
        public const string DraftsTagSystemName = "Accounting.Drafts";
        public const string EndOfYearOperationEntriesTagSystemName = "Accounting.EndOfYearOperationEntries";
        public const string EntriesTagSystemName = "Accounting.Entries";
        public const string ImportDraftEntriesTagSystemName = "Accounting.ImportDraftEntries";
        public const string RemindersTagSystemName = "Accounting.Reminders";
        public const string ReportsTagSystemName = "Accounting.Reports";
    }
}
