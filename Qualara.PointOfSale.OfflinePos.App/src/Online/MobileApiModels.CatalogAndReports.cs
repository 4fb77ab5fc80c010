/*
 * Records for a report menu entry with its parameter list, and for a label draft summary with its
 * entry count.
 */
using System.Collections.Generic;
using Qualara.PointOfSale.OfflinePos.Store;

#pragma warning disable CS1591
namespace Qualara.PointOfSale.OfflinePos.App.Online;

public sealed record MenuReport(int Id, string Name, string Tooltip, IReadOnlyList<ReportParameterInfo> Parameters)
{
    public string? HelpTag { get; init; }
}

public sealed record LabelDraftSummary(int Id, string Name, int EntriesCount)
{
    public string? Description { get; init; }
    /// <summary>
    /// Defaults to true unless an object initializer sets it.
    /// </summary>
    public bool IsShared { get; init; } = true;
}
