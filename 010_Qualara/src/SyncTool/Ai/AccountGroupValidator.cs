using System.Collections.Generic;

namespace Qualara.SyncTool.Ai;

/// <summary>
/// An account assigned to more than one group, with the names of every group it appears in.
/// </summary>
public sealed record OverlapAccount(int Number, string Name, IReadOnlyList<string> Groups);

/// <summary>
/// One account-group identity check: the computed and expected figures, the tolerance
/// allowed between them, and whether the identity holds.
/// </summary>
public sealed record AccountGroupIdentity(string Name, decimal Computed, decimal Expected, decimal Tolerance, bool Ok);

/// <summary>
/// Outcome of one validation run, with group sums, balance and profit totals, identity checks and
/// the accounts that are unmapped or overlapping. Error holds a message when the run fails,
/// otherwise null.
/// </summary>
public sealed record AccountGroupValidationResult(
    IReadOnlyList<AccountGroupSum> Groups,
    decimal TotalAssets,
    decimal TotalEquityAndLiabilities,
    decimal TotalProfitAndLoss,
    IReadOnlyList<AccountGroupIdentity> Identities,
    IReadOnlyList<UnmappedAccount> UnmappedPostableAccounts, decimal UnmappedTotal,
    IReadOnlyList<OverlapAccount> OverlapAccounts,
    decimal GrandTotalPostable, string? Error);
