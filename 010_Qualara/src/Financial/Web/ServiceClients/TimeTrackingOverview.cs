/*
 * Two flags: anything started overall, and anything started for the current user.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public class TimeTrackingOverview
    {
        public bool AnyStarted { get; set; }
        public bool AnyStartedForCurrentUser { get; set; }
    }
}
