/*
 * Result that holds a requisition id for adding products to a deprecation stock draft.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class AddProductsToDeprecationStockDraftResult
{
    public int RequisitionId { get; set; }
}
