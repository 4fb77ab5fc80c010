using System.Collections.Generic;

namespace Qualara.SyncTool.Ai.StockValue
{
    /// <summary>One product (per location) of a stock-value report: the file's value against the API's and the FIFO value.</summary>
    public sealed record StockValueRow(
        string Identifier, string? Location, string? OrganizationalUnit, string? ProductName, decimal FileValue,
        decimal? ApiStockValue, decimal? FifoValue, decimal? Diff, decimal? DiffPercent, string? Note, decimal? Count = null);

    /// <summary>
    /// A stock-value report reconciled against FIFO: the result CSV, the file-level totals, the biggest discrepancies
    /// and how the diffs spread over ranges; Error is set when the analysis failed.
    /// </summary>
    public sealed record StockValueAnalysisResult(
        string? ResultCsvPath, int RowCount, int ComparedCount, decimal TotalStockValue, decimal TotalFifoValue,
        decimal TotalDiff, decimal NegativeStockValue, IReadOnlyList<string> Notes, IReadOnlyList<StockValueRow> Rows,
        IReadOnlyList<DiffBucket> DiffDistribution, string? Error);

    /// <summary>The diffs within one range: their count, summed size, and how many are at or above the range's lower bound.</summary>
    public sealed record DiffBucket(string Label, int Count, decimal TotalDiff, int CountAtOrAbove);
}
