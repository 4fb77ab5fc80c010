/*
 * Result carrying a calculated cost price that may be null.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class GetCalculatedProductCostPriceResult
{
    public decimal? CostPrice { get; set; }
}
