/*
 * Holds the date up to which a user's worklogs are locked.
 */
namespace Qualara.Scheduling.Web.ServiceClients;

public class UserWorklogLockInfo
{
    public DateTimeOffset LockedUpTo { get; set; }
}
