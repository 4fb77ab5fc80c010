/*
 * Result carrying a single Code of type ClearSalesPriceResultCode.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class ClearSalesPriceResult
{
    public ClearSalesPriceResultCode Code { get; set; }
}
