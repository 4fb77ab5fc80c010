/*
 * Result listing DeletedProductIds, which starts as an empty list, not null.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class CheckProductsDeletedResult
{
    public System.Collections.Generic.List<int> DeletedProductIds { get; set; } = new System.Collections.Generic.List<int>();
}
