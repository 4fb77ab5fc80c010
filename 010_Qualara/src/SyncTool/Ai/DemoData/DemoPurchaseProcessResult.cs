using System.Collections.Generic;

namespace Qualara.SyncTool.Ai.DemoData;

/// <summary>
/// Outcome of one purchase-invoice processing step.
/// </summary>
public sealed record DemoPurchaseProcessResult(
    int ProcessedCount,
    IReadOnlyList<string> Errors);
