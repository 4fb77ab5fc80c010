/*
 * Requests inventory items for a required list of StockItem keys in one call.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Requests;
namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetInventoryItemByIdsRequest : IRequest
    {
        public required IList<StockItem> StockItems { get; set; }
    }
}
