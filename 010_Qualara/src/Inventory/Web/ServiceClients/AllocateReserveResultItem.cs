/*
 * One allocated line with its quantity, sales price and a nullable cost price.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class AllocateReserveResultItem
{
    public decimal? CostPrice { get; set; }
    public decimal Quantity { get; set; }
    public decimal SalesPrice { get; set; }
}
