using Qualara.Financial.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.JalbeZa.Changes;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using ExhaustiveMatching;

namespace Qualara.PointOfSale.OfflinePos.Mobile.Receiving;

/// <summary>result of creating a receipt from order </summary>
public sealed record ReceiptCreation(ReceiptView? Receipt, string? Problem);

/// <summary>purchase order that can be received</summary>
public sealed record OrderToReceive(
    int Id,
    string Identifier,
    string Supplier,
    string Subject,
    DateTimeOffset? OrderedDate,
    PurchaseOrderDeliveryState DeliveryState);
