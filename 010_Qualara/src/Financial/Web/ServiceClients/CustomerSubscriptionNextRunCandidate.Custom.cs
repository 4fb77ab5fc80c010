/*
 * Candidate for a subscription run at RunAt, with its Kind and actor, and with both the customer
 * and the sales subscription.
 */
namespace Qualara.Financial.Web.ServiceClients;

public partial class CustomerSubscriptionNextRunCandidate
{
    public int ActorId { get; set; }

    public CustomerSubscription CustomerSubscription { get; set; }

    public SubscriptionCandidateKind Kind { get; set; }

    public DateTime RunAt { get; set; }

    public SalesSubscription SalesSubscription { get; set; }
}
