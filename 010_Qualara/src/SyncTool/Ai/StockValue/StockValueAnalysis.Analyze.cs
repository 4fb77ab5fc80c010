namespace Qualara.SyncTool.Ai.StockValue;

public sealed partial class StockValueAnalysis
{
    /// <summary>
    /// Reconciles a stock-value report's actual value against FIFO. With a FIFO column the whole file is compared
    /// locally; without one, FIFO is fetched per product (via <see cref="Explain"/>) for the top-N rows by value.
    /// Writes the ranked rows to a CSV next to the file and returns the biggest <paramref name="topN"/> diffs. Never writes.
    /// </summary>
    public StockValueAnalysisResult Analyze(string filePath, string identifierColumn, string valueColumn, string? fifoColumn,
        string? locationColumn, string? ouColumn, string? antalColumn, int topN, string? characterSet)
    {
        List<FileRow> fileRows;
        try
        {
            fileRows = ReadFileValues(filePath, identifierColumn, valueColumn, fifoColumn, locationColumn, ouColumn, antalColumn, characterSet);
        }
        catch (Exception exception)
        {
            return Error(exception.Message);
        }
        if (fileRows.Count == 0)
            return Error($"No rows with an identifier and a numeric '{valueColumn}' value in the file.");

        var notes = new List<string>();
        var local = !string.IsNullOrWhiteSpace(fifoColumn);
        var fetched = local
            ? new HashSet<FileRow>()
            : fileRows.OrderByDescending(r => Math.Abs(r.Value)).Take(Math.Max(topN, 0)).ToHashSet();
        if (!local)
            notes.Add($"No FIFO column: FIFO fetched from Sapera for the top {fetched.Count} of {fileRows.Count} rows by value.");

        var rows = fileRows.Select(r =>
        {
            if (local)
                return ToRow(r, null, null, r.Fifo, r.Fifo is null ? "Ingen FIFO-værdi (off-FIFO)" : null);
            if (!fetched.Contains(r))
                return ToRow(r, null, null, null, "FIFO ikke hentet");
            var explanation = Explain(r.Identifier, r.Location);
            return ToRow(r, explanation.ProductName, explanation.ActualStockValue, explanation.FifoStockValue, explanation.Error);
        }).ToList();

        // Rows with a diff come first, biggest first; rows without one keep the file's order after them.
        var ordered = rows.Where(r => r.Diff.HasValue).OrderByDescending(r => Math.Abs(r.Diff!.Value))
            .Concat(rows.Where(r => !r.Diff.HasValue)).ToList();
        var csvPath = WriteResultCsv(filePath, ordered);

        var totalStockValue = fileRows.Sum(r => r.Value);
        var totalFifoValue = rows.Sum(r => r.FifoValue ?? 0);
        return new StockValueAnalysisResult(csvPath, fileRows.Count, rows.Count(r => r.Diff.HasValue),
            totalStockValue, totalFifoValue, totalStockValue - totalFifoValue, fileRows.Where(r => r.Value < 0).Sum(r => r.Value),
            notes, ordered.Where(r => r.Diff.HasValue).Take(Math.Max(topN, 0)).ToList(), BuildDiffDistribution(ordered), null);
    }

    // The diff is the file's value minus FIFO, as in Explain; the percentage is of the FIFO value.
    private static StockValueRow ToRow(FileRow r, string? productName, decimal? apiStockValue, decimal? fifo, string? note)
    {
        decimal? diff = fifo.HasValue ? r.Value - fifo.Value : null;
        decimal? diffPercent = diff.HasValue && fifo != 0 ? Math.Round(diff.Value / fifo!.Value * 100, 1) : null;
        return new StockValueRow(r.Identifier, r.Location, r.OrganizationalUnit, productName, r.Value, apiStockValue, fifo, diff, diffPercent, note, r.Count);
    }
}
