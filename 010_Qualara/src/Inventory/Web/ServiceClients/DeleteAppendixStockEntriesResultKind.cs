/*
 * Result kinds for deleting the stock entries of an appendix, numbered from one.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    public enum DeleteAppendixStockEntriesResultKind
    {
        Success = 1,

        AppendixDoesNotExist = 2,

        StockEntriesHasBeenSettledOrDeprecated = 3,
    }
}
