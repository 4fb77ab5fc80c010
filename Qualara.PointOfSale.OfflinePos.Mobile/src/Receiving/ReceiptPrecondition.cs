using Qualara.Financial.Web.ServiceClients;

namespace Qualara.PointOfSale.OfflinePos.Mobile.Receiving;

/// <summary>
/// Encapsulates a delivery's lifecycle state.
/// </summary>
public sealed record ReceiptPrecondition(PurchaseDeliveryState State);
