using Qualara.PointOfSale.Web.ServiceClients;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

public sealed record ClosingRow(
    int Id, string Number, DateTimeOffset Date, string Operator,
    decimal Counted, decimal Difference, SettlementState State)
{
    public decimal Opening { get; init; }
    public decimal Expected { get; init; }
    public decimal TransferToBank { get; init; }
    public string? Comment { get; init; }
    /// <summary>
    /// Both flags are derived from State, so IsDraft and IsDone can never both be true; a state
    /// other than Draft or AppendixesAccepted leaves both false.
    /// </summary>
    public bool IsDraft => State == SettlementState.Draft;
    public bool IsDone => State == SettlementState.AppendixesAccepted;
}

/// <summary>
/// From is null when no earlier period is known, while To is always set.
/// </summary>
public sealed record ClosingStart(
    bool HasUnsettled, DateTimeOffset? From, DateTimeOffset To, int OtherDrafts,
    IReadOnlyList<string> MissingCardIssuers, decimal DifferenceThresholdPercent,
    ClosingModel Model);
