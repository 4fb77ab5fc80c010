/*
 * Request carrying a required list of StockItem values, which the object initializer must set.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class CheckInventoryItemsExistRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
{
    public required System.Collections.Generic.IList<StockItem> InventoryItems { get; set; }
}
