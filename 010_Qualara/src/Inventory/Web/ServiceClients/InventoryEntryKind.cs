/*
 * Unknown = 0 is the default value; StockEntry is 1 and NonStockEntry is 2.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public enum InventoryEntryKind
{
    Unknown = 0,

    StockEntry = 1,

    NonStockEntry = 2
}
