/*
 * Highest is 1 and Lowest is 5, so ascending numeric order runs from Highest down to Lowest.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public enum IntervalSalesPriceTypePriorityKind
{
    Highest = 1,
    High = 2,
    Normal = 3,
    Low = 4,
    Lowest = 5
}
