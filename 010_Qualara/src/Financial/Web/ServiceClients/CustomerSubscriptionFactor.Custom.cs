/*
 * Nullable price and quantity factors for a customer subscription.
 */
namespace Qualara.Financial.Web.ServiceClients;

public partial class CustomerSubscriptionFactor
{
    public decimal? PriceFactor { get; set; }

    public decimal? QuantityFactor { get; set; }
}
