/*
 * Plain product id and decimal quantity pair, used in AddProductsToSalesOrder.Products.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public class AddProductToSalesOrder
    {
        public int ProductId { get; set; }
        public decimal Quantity { get; set; }
    }
}
