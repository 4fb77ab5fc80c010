/*
 * Looks up missing inventory attributes for a required list of stock items.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Requests;
namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetMissingInventoryAttributesRequest : IRequest
    {
        public required IList<StockItem> StockItems { get; set; }
    }
}
