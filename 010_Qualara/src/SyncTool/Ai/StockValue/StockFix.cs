namespace Qualara.SyncTool.Ai.StockValue;

/// <summary>Booked-balance change for one account.</summary>
public sealed record BookedValueAccountLine(
    int AccountNumber,
    string AccountName,
    decimal TargetValue,
    decimal BookedBalance,
    decimal PendingFinance,
    decimal Diff,
    string Direction);

/// <summary>Regulation account candidate.</summary>
public sealed record RegulationAccountCandidate(int Number, string Name);
