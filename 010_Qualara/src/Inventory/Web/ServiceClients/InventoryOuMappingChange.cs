/*
 * Holds two flags telling whether the stock Ou and the sales-price Ou changed for the unit given
 * by OuId.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class InventoryOuMappingChange
    {
        public bool IsSalesPriceOuChanged { get; set; }
        public bool IsStockOuChanged { get; set; }
        public int OuId { get; set; }
    }
}
