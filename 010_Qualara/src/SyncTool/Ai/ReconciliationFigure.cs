namespace Qualara.SyncTool.Ai;

/// <summary>
/// Fields are nullable, so IsExplained is false whenever Matches is null or true; a null Explained
/// falls back to the Note prefix check, while an explicit false overrides any note.
/// </summary>
public sealed record ReconciliationFigure(
    string Name,
    decimal? Customer,
    decimal? Sapera,
    bool? Matches,
    string? Note,
    string? Report,
    DateTime At,
    bool? Explained = null)
{
       /// <summary>
       /// A mismatch that has already been explained and accepted counts as settled. It keeps Matches = false,
       /// so the mismatch counts stay honest.
       ///
       /// The explicit Explained flag decides when it is set. Otherwise a Note that starts "Forklaret" marks the
       /// row as explained, so rows written before the flag still count as settled.
       /// </summary>
       public bool IsExplained => Matches == false && (Explained ?? (Note?.TrimStart().StartsWith("Forklaret", StringComparison.OrdinalIgnoreCase) == true));
}
