/*
 * Discount given as an amount, a fixed price or a percent, each nullable.
 */
namespace Qualara.Financial.Web.ServiceClients;

public partial class CustomerSubscriptionDiscount
{
    public decimal? Amount { get; set; }

    public decimal? FixedPrice { get; set; }

    public decimal? Percent { get; set; }
}
