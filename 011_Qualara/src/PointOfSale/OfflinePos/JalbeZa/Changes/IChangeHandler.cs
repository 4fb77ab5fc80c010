using Qualara.PointOfSale.OfflinePos.Store;

namespace Qualara.PointOfSale.OfflinePos.JalbeZa.Changes;

/// <summary>
/// Carries out one kind of change from the journal. The journal is opaque to all of
/// this, so that the store project need not know about a particular change.
/// </summary>
public interface IChangeHandler
{
    /// <summary>
    /// Matched exactly against the entry's kind; it must be unique among the handlers given to one
    /// runner.
    /// </summary>
    string Kind { get; }

    /// <summary>
    /// Checks that the change still fits the data of the server.
    /// </summary>
    /// <remarks>
    /// Called only for a change that carries a precondition. A result that does not
    /// hold keeps the change from being sent.
    /// </remarks>
    Task<PreconditionCheck> CheckAsync(JournalEntry entry);

    /// <summary>
    /// The returned text is stored with the entry as its remote echo once applied; throwing
    /// ChangeRefusedException sets the change aside instead.
    /// </summary>
    Task<string?> ApplyAsync(JournalEntry entry);
}
