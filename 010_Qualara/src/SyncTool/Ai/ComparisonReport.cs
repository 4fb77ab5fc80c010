using System.Collections.Generic;
using CsvHelper;

namespace Qualara.SyncTool.Ai
{
    // Result of comparing an input file. Lets the AI comparison tool hand a
    // one-shot summary plus the top-N issues back to the human instead of
    // dumping the entire input into chat tokens.
    public sealed record ComparisonReport(
        string FilePath,
        int TotalRows,
        IReadOnlyDictionary<string, int> StatusCounts,   // status-name → count
        int ErrorCount,
        IReadOnlyList<ComparisonRowIssue> Errors,        // first N validation errors
        int WarningCount,
        IReadOnlyList<ComparisonRowIssue> Warnings);     // first N continue+flag warnings
}
