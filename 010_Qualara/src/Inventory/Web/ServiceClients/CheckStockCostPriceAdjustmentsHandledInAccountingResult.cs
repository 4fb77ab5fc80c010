/*
 * Result with a single Handled flag that defaults to false.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class CheckStockCostPriceAdjustmentsHandledInAccountingResult
{
    public bool Handled { get; set; }
}
