/*
 * Creation outcome: a result code, the nullable new id, and a nullable customer subscription that
 * overlaps.
 */
#nullable enable

namespace Qualara.Financial.Web.ServiceClients
{
    public class CreateCustomerSubscriptionResult
    {

        public CustomerSubscription? CustomerSubscriptionThatOverlaps { get; set; }

        public int? Id { get; set; }

        public CreateCustomerSubscriptionResultCode ResultCode { get; set; }
    }
}
