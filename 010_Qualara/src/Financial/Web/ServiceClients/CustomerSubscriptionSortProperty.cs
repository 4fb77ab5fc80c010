/*
 * Subscription sort keys; the only member, CreatedAt, is 1.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public enum CustomerSubscriptionSortProperty
    {
        CreatedAt = 1
    }
}
