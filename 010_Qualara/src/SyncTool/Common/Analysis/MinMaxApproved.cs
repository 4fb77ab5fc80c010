namespace Qualara.SyncTool.Common.Analysis;

/// <summary>
/// An approved min/max run: its id, as-of date, winter months and proposals.
/// </summary>
public sealed record MinMaxApproved(
    int RunId,
    DateTime AsOf,
    IReadOnlySet<int> WinterMonths,
    IReadOnlyList<MinMaxProposal> Proposals);
