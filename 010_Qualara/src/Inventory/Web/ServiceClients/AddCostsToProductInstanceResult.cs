/*
 * Result of AddCostsToProductInstanceCommand; the constructor starts the id list empty rather than
 * null.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class AddCostsToProductInstanceResult
{
    public IList<int> PlaceCostOnStockRequisitionIds { get; set; }

    public AddCostsToProductInstanceResult()
    {
        PlaceCostOnStockRequisitionIds = new List<int>();
    }
}
