// Generated
#nullable disable

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Reports the stock registration outcome code and, when set, the related requisition Id.
/// </summary>
public class RegisterPurchaseDeliveryInStockResult
{
    public PurchaseDeliveryStockRegistrationResultCode Code { get; set; }

    public int? StockBookingRequisitionId { get; set; }
}
