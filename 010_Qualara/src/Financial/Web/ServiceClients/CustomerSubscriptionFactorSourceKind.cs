/*
 * Factor source kinds: Price is 1, Quantity is 2 and Empty is 3.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public enum CustomerSubscriptionFactorSourceKind
    {
        Price = 1,
        Quantity,
        Empty
    }
}
