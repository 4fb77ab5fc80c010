using Qualara.Accounting.Web.ServiceClients;

namespace Qualara.PointOfSale.OfflinePos.App.Bookkeeping;

/// <summary>Eine fällige Forderung mit Mahnstufen-Informationen.</summary>
public sealed record DueReminder(
    int Id,
    string Debtor,
    int AppendixNumber,
    string Invoice,
    DateTimeOffset FinancialDate,
    DateTimeOffset InitialDueDate,
    DateTimeOffset? NextReminderDate,
    decimal Amount,
    decimal Remaining,
    EntriesCurrentReminderKind State,
    bool HasLaterUnsettledPayment)
{
    /// <summary>Id des zugeordneten Akteurs.</summary>
    public int ActorId { get; init; }

    /// <summary>Mahnbar nur in den offenen Stufen, sofern keine spätere unbeglichene Zahlung vorliegt.</summary>
    public bool CanRemind => State is EntriesCurrentReminderKind.NoReminder
        or EntriesCurrentReminderKind.Reminder1
        or EntriesCurrentReminderKind.Reminder2
        && !HasLaterUnsettledPayment;
}
