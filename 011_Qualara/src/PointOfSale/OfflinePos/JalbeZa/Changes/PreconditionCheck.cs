using Qualara.PointOfSale.OfflinePos.Store;

namespace Qualara.PointOfSale.OfflinePos.JalbeZa.Changes;

/// <summary>
/// Whether a change may still be carried out, and if not, why.
/// </summary>
/// <param name="Holds"><b>True</b> when the change may be applied.</param>
/// <param name="Reason">
/// Why the change is held back; empty where it holds.
/// </param>
public sealed record PreconditionCheck(bool Holds, string? Reason)
{
    /// <summary>
    /// Shared instance used when a change carries no precondition, so no handler check runs.
    /// </summary>
    public static readonly PreconditionCheck Ok = new(true, null);

    /// <summary>
    /// Always yields a result that does not hold; the reason is what the journal shows as out of
    /// date.
    /// </summary>
    public static PreconditionCheck Changed(string reason) => new(false, reason);
}
