/*
 * Reminder progress from NoReminder 1, through alternating pending and sent reminders, to
 * AllRemindersSent 8.
 */
namespace Qualara.Actors.Web.ServiceClients;

public enum ActorCurrentReminderKind
{
    NoReminder = 1,
    PendingReminder1,
    Reminder1,
    PendingReminder2,
    Reminder2,
    PendingReminder3,
    Reminder3,
    AllRemindersSent,
}
