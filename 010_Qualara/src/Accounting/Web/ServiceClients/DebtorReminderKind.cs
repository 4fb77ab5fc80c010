/*
 * Debtor reminder levels, numbered 1 to 3 to match their names.
 */
namespace Qualara.Accounting.Web.ServiceClients
{
    public enum DebtorReminderKind
    {
        Reminder1 = 1,
        Reminder2,
        Reminder3
    }
}
