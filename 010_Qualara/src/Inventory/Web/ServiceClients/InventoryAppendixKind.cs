/*
 * StockAppendix is 1 and NonStockAppendix is implicitly 2; 0 matches neither kind.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public enum InventoryAppendixKind
{
    StockAppendix = 1,
    NonStockAppendix
}
