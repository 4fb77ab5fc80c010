using System.Collections.Generic;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// A Sapera-side sale left unfinished, shown on the Løs box list. It can be
/// completed once settled and discarded while it carries no payments.
/// </summary>
public sealed record UnfinishedSale(
    int SaperaId,
    string Number,
    System.DateTimeOffset CreatedAt,
    decimal Total,
    decimal Remaining,
    bool HasPayments,
    string CashRegisterName,
    string CustomerName,
    IReadOnlyList<UnfinishedPayment> InProgress)
{
    /// <summary>
    /// True when no payment is still in progress, nothing remains to be paid,
    /// and the sale either has a total or carries payments.
    /// </summary>
    public bool CanComplete => InProgress.Count == 0
        && Remaining == decimal.Zero
        && (Total != decimal.Zero || HasPayments);

    /// <summary>
    /// Discarding is blocked as soon as any payment exists, regardless of the remaining amount or
    /// payments in progress, so a paid sale can only leave the list by completion.
    /// </summary>
    public bool CanDiscard => !HasPayments;
}

/// <summary>
/// Entry in InProgress; while any exists the sale cannot be completed.
/// </summary>
public sealed record UnfinishedPayment(int Id, string Name, decimal Amount);
