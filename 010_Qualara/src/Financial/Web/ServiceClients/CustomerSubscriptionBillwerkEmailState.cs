/*
 * Email delivery states for subscriptions, numbered 1 to 5.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public enum CustomerSubscriptionBillwerkEmailState
    {
        Pending = 1,
        Delivered,
        Rejected,
        Sent,
        Other
    }
}
