/*
 * Schedule overwrite granularity: PerDay is 1 and PerDate is 2.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public enum AssigneeWorkDayScheduleOverwriteKind
    {
        PerDay = 1,
        PerDate
    }
}
