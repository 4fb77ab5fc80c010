/*
 * Result holding two boolean flags and a nullable email state, which stays null unless it is
 * assigned.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public class CheckCustomerSubscriptionsApprovalStateInBillwerkResult
    {
        public bool HasActivePaymentMethod { get; set; }

        public CustomerSubscriptionBillwerkEmailState? SignUpEmailState { get; set; }

        public bool SubscriptionExists { get; set; }
    }
}
