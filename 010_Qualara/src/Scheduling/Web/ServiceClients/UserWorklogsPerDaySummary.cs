/*
 * Total minutes a user logged on the day that starts at StartOfDate.
 */
namespace Qualara.Scheduling.Web.ServiceClients;

public class UserWorklogsPerDaySummary
{
    public DateTimeOffset StartOfDate { get; set; }
    public int TotalLoggedMinutes { get; set; }
    public int UserId { get; set; }
}
