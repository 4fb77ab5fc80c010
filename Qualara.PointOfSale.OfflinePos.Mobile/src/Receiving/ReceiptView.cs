using Qualara.Financial.Web.ServiceClients;

namespace Qualara.PointOfSale.OfflinePos.Mobile.Receiving;

/// <summary>
/// Read model of a purchase delivery (receiving session) used by the UI.
/// </summary>
public sealed record ReceiptView(
    int Id,
    string Identifier,
    PurchaseDeliveryState State,
    string? Supplier,
    string? Subject,
    string PurchaseOrders,
    IReadOnlyList<ReceiptLine> Lines)
{
    public string? OtherPayer { get; init; }

    public int? OrganizationalUnitId { get; init; }

    public string? SupplierReference { get; init; }

    public DateTimeOffset? DeliveryDate { get; init; }

    public bool IsInvoiced { get; init; }

    /// <summary>
    /// Stored separately from IsInvoiced, so the model can carry a delivery that is invoiced only
    /// in part.
    /// </summary>
    public bool IsFullyInvoiced { get; init; }

    /// <summary>
    /// Null means the delivery carries no currency id in this model.
    /// </summary>
    public int? CurrencyId { get; init; }
}
