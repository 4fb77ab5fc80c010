/*
 * Stock levels with fixed values; default(StockLevel) is InStock, value 0.
 */
namespace Qualara.PointOfSale.OfflinePos.Store;

public enum StockLevel
{
    InStock = 0,
    Low = 1,
    None = 2,
}
