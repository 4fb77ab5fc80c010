namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// Eligibility for the order invoicing actions. <c>Blocked</c> holds the
/// reason the actions are blocked, if any. <c>None</c> has everything
/// unavailable.
/// </summary>
public sealed record OrderInvoicing(bool CanInvoice, bool CanComplete, string? Blocked)
{
    /// <summary>
    /// Shared instance for when eligibility is unknown; CanDispatch stays false.
    /// </summary>
    public static OrderInvoicing None { get; } = new(false, false, null);

    /// <summary>
    /// Whether the cashier can dispatch the sales order for purchase.
    /// </summary>
    public bool CanDispatch { get; init; }
}
