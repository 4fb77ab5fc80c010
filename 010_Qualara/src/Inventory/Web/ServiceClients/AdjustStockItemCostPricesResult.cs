/*
 * Holds a result code plus a nullable requisition id for a single stock-item cost price
 * adjustment.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class AdjustStockItemCostPricesResult
{
    public AdjustStockItemCostPricesResultCode Code { get; set; }
    public int? RequisitionId { get; set; }
}
