/*
 * Holds the same code type as the single-item result together with a list of requisition ids; the
 * constructor starts the list empty rather than null.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class AdjustStockItemsCostPricesResult
{
    public AdjustStockItemCostPricesResultCode Code { get; set; }
    public IList<int> RequisitionIds { get; set; }

    public AdjustStockItemsCostPricesResult()
    {
        RequisitionIds = new List<int>();
    }
}
