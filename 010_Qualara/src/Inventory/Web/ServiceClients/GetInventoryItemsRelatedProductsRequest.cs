/*
 * Requests products related to the given inventory items; the list is typed as IReadOnlyList, so
 * the request itself offers no way to modify it.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Requests;
namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetInventoryItemsRelatedProductsRequest : IRequest
    {
        public required IReadOnlyList<StockItem> InventoryItems { get; set; }
    }
}
