/*
 * Result records for unused-field cleanup. Discovery reports the unused fields, checked and used
 * counts, and truncation and lookup-failure flags. Deletion reports a per-field result and a
 * deleted count.
 */
namespace Qualara.SyncTool.Ai.SurveySetup
{
    public sealed record UnusedFieldInfo(string SystemName, string DisplayName, int Id);

    public sealed record UnusedFieldsResult(
        IReadOnlyList<UnusedFieldInfo> UnusedFields,
        int CheckedCount,
        int UsedCount,
        bool Truncated,
        bool LookupFailed);

    public sealed record DeleteFieldOutcome(string SystemName, string Result);

    public sealed record DeleteFieldsResult(IReadOnlyList<DeleteFieldOutcome> Outcomes, int DeletedCount);
}
