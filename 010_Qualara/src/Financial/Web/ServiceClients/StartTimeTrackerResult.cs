namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Start outcome with a Code, a nullable start time From, and a nullable read-only list of
/// RunningTrackerIds.
/// </summary>
public class StartTimeTrackerResult
{
    public StartTimeTrackerResultCode Code { get; set; }
    public DateTimeOffset? From { get; set; }
    public IReadOnlyList<int>? RunningTrackerIds { get; set; }
}
