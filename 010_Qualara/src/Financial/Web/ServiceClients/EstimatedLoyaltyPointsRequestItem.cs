/*
 * One item of a loyalty point estimate request: inventory data keyed by a Guid.
 */
using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.Financial.Web.ServiceClients;

public class EstimatedLoyaltyPointsRequestItem
{
    public LoyaltyInventoryData InventoryData { get; set; }
    public Guid Uuid { get; set; }
}
