/*
 * Sold count per product id, kept as a decimal so fractional quantities fit.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public class ProductSaleStatisticItem
{
    public int ProductId { get; set; }

    public decimal SoldCount { get; set; }
}
