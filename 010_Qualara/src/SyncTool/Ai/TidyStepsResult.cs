/*
 * Holds a resulting step order and the list of removed steps.
 */
using ExcelDataReader;

namespace Qualara.SyncTool.Ai;

public sealed record TidyStepsResult(
    IReadOnlyList<string> Order,
    IReadOnlyList<string> Removed);
