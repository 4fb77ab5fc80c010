using Qualara.Financial.Web.ServiceClients;
using Microsoft.AspNetCore.Components;

namespace Qualara.PointOfSale.OfflinePos.Mobile.Receiving;

/// <summary>linje i arkivet over modtagelser</summary>
public sealed record ReceiptArchiveRow(
    int Id,
    string Identifier,
    PurchaseDeliveryState State,
    string Supplier,
    string SupplierReference,
    string PurchaseOrders,
    string Subject,
    DateTimeOffset? DeliveryDate,
    DateTimeOffset? CreatedAt,
    decimal TotalAmount);
