using Qualara.Financial.Web.ServiceClients;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// Full detail of one Sales order for the read-only detail view + share/print (MAUI's
/// <c>SalesOrderService.GetSalesOrder</c>): the saved header meta (address, task window, notes, the
/// required custom fields from the order's fields type) and its lines.
/// </summary>
/// <param name="ReportId">The saved receipt report record (select <c>IReporting.Report</c> with
/// <c>ReportType = 0</c>): when present, printing/sharing reuses it for this order (MAUI's
/// <c>_report.ReportId</c>) instead of generating a new one; <see langword="null"/> for an order
/// from before the online POS.</param>
public sealed record SalesOrderDetail(
    SalesOrderListItem Summary,
    string Phone,
    string Email,
    string TaskDescription,
    DateTimeOffset? TaskStart,
    DateTimeOffset? TaskEnd,
    string PublicNote,
    string InternalNote,
    IReadOnlyList<(string Name, string Value)> Fields,
    IReadOnlyList<SalesOrderLineView> Lines,
    int? ReportId = null)
{
    /// <summary>Any line uses an ePay payment type.</summary>
    public bool HasEPayment { get; init; }

    /// <summary>Membership in ePay payments payment collector role.</summary>
    public bool CanCollectPayment { get; init; }

    /// <summary>Membership in ePay payments payment transfer role.</summary>
    public bool CanTransferPayment { get; init; }

    /// <summary>The order has any Collected payment row.</summary>
    public bool IsCollectedHere { get; init; }

    /// <summary>MAUI's <c>Collected</c>: the collected amount covers the order total.</summary>
    public bool IsCollected { get; init; }

    /// <summary>The active unit of work is order-centric (the platform exposes the order-level
    /// collect endpoint); when false the order-level collect button is hidden.</summary>
    public bool SupportsCollect { get; init; }

    /// <summary>The ePay payments processing access's unit id (collect at other register).</summary>
    public int? CollectAtUnitId { get; init; }

    /// <summary>The processing access's display name.</summary>
    public string CollectAtName { get; init; }

    /// <summary>Serial-tracked delivered lines whose serial code is not yet confirmed (MAUI
    /// <c>GetMissingSerialLines</c>); the order then cannot be terminated.</summary>
    public IReadOnlyList<MissingSerial> MissingSerials { get; init; }

    /// <summary>The source quotation (when quote-releases are active).</summary>
    public int? QuoteId { get; init; }

    /// <summary>
    /// Display identifier of the source quotation; it goes with QuoteId.
    /// </summary>
    public string QuoteIdentifier { get; init; }
}
