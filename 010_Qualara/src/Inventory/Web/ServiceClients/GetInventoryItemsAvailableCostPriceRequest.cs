/*
 * Asks for available cost prices for a required list that pairs stock items with quantities.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Requests;
namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetInventoryItemsAvailableCostPriceRequest : IRequest
    {
        public required IList<StockItemToQuantity> StockItemsToQuantity { get; set; }
    }
}
