/*
 * Discount filter, implementing IDiscountFilter, keyed by a single customer actor id.
 */
namespace Qualara.Financial.Web.ServiceClients;

public partial class CustomerDiscountFilter : IDiscountFilter
{
    public int ActorId { get; set; }
}
