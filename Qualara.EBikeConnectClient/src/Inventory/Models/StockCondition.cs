/*
 * Condition of a stock item: new or used.
 */
namespace Qualara.EBikeConnectClient.Inventory.Models;

public enum StockCondition
{
    New,
    Used
}
