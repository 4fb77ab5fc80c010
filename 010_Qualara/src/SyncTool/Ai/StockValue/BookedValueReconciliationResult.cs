/*
 * Defines an immutable positional record holding reconciliation totals, regulation-account
 * candidates, per-account lines and optional text fields.
 */
using System.Collections.Generic;

namespace Qualara.SyncTool.Ai.StockValue;

/// <summary>
/// The lists, proposed account and text fields are nullable, so readers need null checks.
/// </summary>
public sealed record BookedValueReconciliationResult(
    bool FifoReconciled,
    decimal FifoVsStockValueDiff,
    decimal TotalTarget,
    decimal TotalBooked,
    decimal TotalPending,
    decimal TotalCorrection,
    RegulationAccountCandidate? ProposedRegulationAccount,
    IReadOnlyList<RegulationAccountCandidate>? RegulationAccountCandidates,
    IReadOnlyList<BookedValueAccountLine>? Lines,
    string? AsOfDate,
    string? Note,
    string? Error);
