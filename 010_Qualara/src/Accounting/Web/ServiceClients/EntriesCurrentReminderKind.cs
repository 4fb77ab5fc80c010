namespace Qualara.Accounting.Web.ServiceClients
{
    /// <summary>
    /// Kind of the current reminder for debtor entries assigned by accounting reminder operations.
    /// </summary>
    public enum EntriesCurrentReminderKind
    {
        /// <summary>
        /// Each pending state comes just before its sent reminder, so the values rise as reminders
        /// advance, from 1 up to AllRemindersSent at 8.
        /// </summary>
        NoReminder = 1,
        PendingReminder1,
        Reminder1,
        PendingReminder2,
        Reminder2,
        PendingReminder3,
        Reminder3,
        AllRemindersSent
    }
}
