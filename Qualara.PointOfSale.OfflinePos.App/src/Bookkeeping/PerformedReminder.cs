using Qualara.Accounting.Web.ServiceClients;

namespace Qualara.PointOfSale.OfflinePos.App.Bookkeeping;

/// <summary>
/// Eine durchgeführte Mahnung (Historie).
/// </summary>
public sealed record PerformedReminder(
    int Id,
    int ActorId,
    string Debtor,
    int Entries,
    DebtorReminderKind? Kind)
{
    /// <summary>Zeitstempel der Durchführung.</summary>
    public DateTimeOffset? ExecutedAt { get; init; }

    /// <summary>Nummern der zugehörigen Anhänge.</summary>
    public IReadOnlyList<int>? AppendixNumbers { get; init; }
}
