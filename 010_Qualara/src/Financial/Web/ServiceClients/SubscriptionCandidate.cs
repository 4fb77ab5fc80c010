namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Subscription candidate identified by Id and Kind, with a DisplayName, a RunAt DateTime, and a
/// list of actor ids.
/// </summary>
public class SubscriptionCandidate
{
    /// <summary>
    /// ActorIds starts as an empty list, so it is never null on a fresh instance.
    /// </summary>
    public SubscriptionCandidate()
    {
        ActorIds = new List<int>();
    }

    public IList<int> ActorIds { get; set; }
    public string DisplayName { get; set; }
    public int Id { get; set; }
    public SubscriptionCandidateKind Kind { get; set; }
    public DateTime RunAt { get; set; }
}
