/*
 * One product line checked against a limit: quantity, amount and discounted amount.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class LimitLine
{
    public decimal Amount { get; set; }
    public decimal DiscountedAmount { get; set; }
    public int ProductId { get; set; }
    public decimal Quantity { get; set; }
}
