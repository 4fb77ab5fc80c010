/*
 * Immutable value records for interest calculation: a run with its rate, minimum amount and bulk
 * state, per-appendix interest lines, and the result of asking to start a run.
 */
namespace Qualara.PointOfSale.OfflinePos.App.Bookkeeping;

public sealed record InterestRun(
    int Id,
    DateTimeOffset? At,
    string By,
    Qualara.Core.Contract.BulkOperations.Models.BulkOperationState State,
    decimal Rate,
    decimal MinimumAmount,
    int? Failed);

/// <summary>
/// As with any record, two instances are equal only when all nine fields match.
/// </summary>
public sealed record InterestRecord(
    int Id,
    DateTimeOffset PeriodEnd,
    int AppendixNo,
    string Description,
    decimal Remaining,
    decimal Rate,
    decimal Amount,
    int? InterestAppendixNo,
    bool Aggregated);

public sealed record InterestStart(
    Qualara.Accounting.Web.ServiceClients.StartInterestCalculationResultKind Kind,
    int? RunId,
    IReadOnlyList<string> DebtorsWithPendingSettlements);
