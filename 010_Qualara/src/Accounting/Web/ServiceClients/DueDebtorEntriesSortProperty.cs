/*
 * Sort fields for due debtor entries, numbered 1 to 6.
 */
namespace Qualara.Accounting.Web.ServiceClients
{
    public enum DueDebtorEntriesSortProperty
    {
        CurrentDueDate = 1,
        ReminderType,
        Remaining,
        FinancialDate,
        InitialDueDate,
        NextReminderDate
    }
}
