namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Wraps the subscription candidates to run in a list that starts empty.
/// </summary>
public class SubscriptionsCandidatesToRun
{
    public SubscriptionsCandidatesToRun()
    {
        Candidates = new List<SubscriptionCandidate>();
    }

    public IList<SubscriptionCandidate> Candidates { get; set; }
}
