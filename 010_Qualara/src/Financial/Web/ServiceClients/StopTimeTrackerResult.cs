namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Stop outcome with a Code and TrackedSeconds. For example, 5400 equals ninety minutes.
/// </summary>
public class StopTimeTrackerResult
{
    public StopTimeTrackerResultCode Code { get; set; }
    public int TrackedSeconds { get; set; }
}
