namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// Criteria for the sales order list. Every field is null-when-unset.
/// </summary>
/// <param name="TypeIds">Sale-type ids to include (empty/null = all).</param>
/// <param name="AssigneeUserId">Limit to one assignee; null = any/unassigned.</param>
/// <param name="CreatedFrom">Created-date range start (inclusive date-only).</param>
/// <param name="CreatedTo">Created-date range end (inclusive date-only).</param>
/// <param name="PromisedFrom">Promised-date range start (inclusive date-only).</param>
/// <param name="PromisedTo">Promised-date range end (inclusive date-only).</param>
/// <param name="TotalFrom">Order-total range start (inclusive).</param>
/// <param name="TotalTo">Order-total range end (inclusive).</param>
public sealed record SalesOrderListFilter(
    IReadOnlyList<int>? TypeIds = null,
    int? AssigneeUserId = null,
    DateTime? CreatedFrom = null,
    DateTime? CreatedTo = null,
    DateTime? PromisedFrom = null,
    DateTime? PromisedTo = null,
    decimal? TotalFrom = null,
    decimal? TotalTo = null)
{
    /// <summary>National-ID (passport) filter; null/empty = unset.</summary>
    public string? CustomerIdentification { get; init; }

    /// <summary>Customer-email filter; null/empty = unset.</summary>
    public string? Email { get; init; }

    /// <summary>Requisition-number filter; null/empty = unset.</summary>
    public string? RequisitionNumber { get; init; }

    /// <summary>Serial-number filter; null/empty = unset.</summary>
    public string? ProductInstance { get; init; }

    /// <summary>Limit to one customer id; null = any.</summary>
    public int? CustomerId { get; init; }

    /// <summary>Product filter; null = unset.</summary>
    public int? ProductId { get; init; }

    /// <summary>Limit to one invoice id; null = any.</summary>
    public int? InvoiceId { get; init; }

    /// <summary>To-collect-here checkbox; false = unset.</summary>
    public bool ToCollectHere { get; init; }

    /// <summary>Limit to one delivery operator id; null = any.</summary>
    public int? OperatorUserId { get; init; }

    /// <summary>
    /// Stable identity of the filter's criteria, for the "same filter as last
    /// time" Search-button no-op. Two filters with equal <see cref="Key"/>
    /// select the same rows.
    /// </summary>
    public string Key =>
        $"{string.Join(",", TypeIds ?? [])}:{AssigneeUserId}:{OperatorUserId}" +
        $":{CreatedFrom:d}-{CreatedTo:d}:{PromisedFrom:d}-{PromisedTo:d}" +
        $":{TotalFrom}-{TotalTo}" +
        $":{CustomerIdentification}:{Email}:{RequisitionNumber}:{ProductInstance}" +
        $":{CustomerId}:{InvoiceId}:{ProductId}:{ToCollectHere}";

    /// <summary>True when <see cref="Key"/> is the no-criteria filter ("None").</summary>
    public bool IsNone => Key == None.Key;

    /// <summary>
    /// The default instance with every criterion unset, so it selects all rows.
    /// </summary>
    public static SalesOrderListFilter None { get; } = new();
}
