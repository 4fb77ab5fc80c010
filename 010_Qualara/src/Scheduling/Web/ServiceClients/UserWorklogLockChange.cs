/*
 * Gives one user a new date up to which worklogs are locked; both values are required.
 */
namespace Qualara.Scheduling.Web.ServiceClients;

public class UserWorklogLockChange
{
    public required DateTimeOffset LockedUpTo { get; set; }
    public required int UserId { get; set; }
}
