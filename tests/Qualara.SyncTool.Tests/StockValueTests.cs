/*
 * Tests StockValueAnalysis.Analyze on a small semicolon-separated stock report with a FIFO column.
 * It checks the totals, the ranking of rows by difference, the diff distribution and the result
 * CSV. It also checks the error for a missing column and that Danish decimal commas are read as
 * decimals.
 */
using Qualara.SyncTool.Ai.StockValue;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync.BaseClasses;
using Xunit;

namespace Qualara.SyncTool.Tests;

/// <summary>
/// analyze_stock_value_file with a FIFO column reconciles the whole report locally: totals, the negative-stock part,
/// the rows ranked by diff and the result CSV beside the file.
/// </summary>
public class StockValueTests
{
    [Fact]
    public void ReportWithFifoColumnIsReconciledLocally()
    {
        var folder = Directory.CreateTempSubdirectory().FullName;
        var file = Path.Combine(folder, "lager.csv");
        File.WriteAllText(file, "Produkt;Lagerværdi;Lagerværdi (fifo)\nA;100;90\nB;-50;\nC;200;250\n");
        // Reading Gateway runs SyncToolHost's static constructor, which sets the test
        // configuration before any ModelController exists.
        _ = SyncToolHost.Gateway;
        var analysis = new StockValueAnalysis(new ModelController(new Model()));

        var result = analysis.Analyze(file, "Produkt", "Lagerværdi", "Lagerværdi (fifo)", null, null, null, 10, null);

        Assert.Null(result.Error);
        // Row B has no FIFO value, so only A and C are compared, out of three rows.
        Assert.Equal((3, 2), (result.RowCount, result.ComparedCount));
        // Stock 100−50+200=250 and FIFO 90+250=340, so the diff is 250−340=−90. B's −50 is the
        // negative-stock part.
        Assert.Equal((250m, 340m, -90m, -50m), (result.TotalStockValue, result.TotalFifoValue, result.TotalDiff, result.NegativeStockValue));
        // C's diff of 50 outranks A's diff of 10.
        Assert.Equal(["C", "A"], result.Rows.Select(r => r.Identifier));
        // C's diff is (200−250)/250 = −20%.
        Assert.Equal(-20m, result.Rows[0].DiffPercent);
        // A at about 11% and C at −20% both fall in this bucket.
        Assert.Equal(2, result.DiffDistribution.Single(b => b.Label.StartsWith("3–100")).Count);
        Assert.Equal(4, File.ReadAllLines(result.ResultCsvPath!).Length);

        var missing = analysis.Analyze(file, "Produkt", "Værdi", "Lagerværdi (fifo)", null, null, null, 10, null);
        // A missing column gives an error naming that column.
        Assert.Contains("'Værdi' not found", missing.Error);
    }

    [Fact]
    public void DanishDecimalCommaIsReadAsADecimal()
    {
        var file = Path.Combine(Directory.CreateTempSubdirectory().FullName, "lager.csv");
        // 100,50 is read as 100.50, not as 10050.
        File.WriteAllText(file, "Produkt;Lagerværdi;Lagerværdi (fifo)\nA;100,50;90,25\n");
        _ = SyncToolHost.Gateway;

        var result = new StockValueAnalysis(new ModelController(new Model())).Analyze(file, "Produkt", "Lagerværdi", "Lagerværdi (fifo)", null, null, null, 10, null);

        Assert.Equal((100.50m, 90.25m), (result.TotalStockValue, result.TotalFifoValue));
    }
}
