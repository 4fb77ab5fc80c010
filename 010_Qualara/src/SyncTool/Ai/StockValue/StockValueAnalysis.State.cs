using Qualara.SyncTool.Common;

namespace Qualara.SyncTool.Ai.StockValue;

/// <summary>
/// The analysis works through the controller's active session; the page size and scan cap bound the
/// stock-entry reads (the diff buckets reuse them as 100 kr and 10.000 kr); an explanation returns the newest
/// MaxMovementsToReturn movements; a report is polled for at most ReportPollTimeoutSeconds.
/// </summary>
public sealed partial class StockValueAnalysis
{
    private const int MovementsPageSize = 100;
    private const int MaxUnpostedToScan = 10000;
    private const int MaxMovementsToScan = 5000;
    private const int MaxMovementsToReturn = 30;
    private const int TopUnpostedAppendices = 10;
    private const int ReportPollTimeoutSeconds = 300;

    private readonly ModelController _modelController;

    public StockValueAnalysis(ModelController modelController)
    {
        _modelController = modelController;
    }
}
