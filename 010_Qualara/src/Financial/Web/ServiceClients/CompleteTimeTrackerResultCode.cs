/*
 * Time tracker completion results, where Completed is 1.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public enum CompleteTimeTrackerResultCode
    {
        Completed = 1,
        TaskCannotBeDetermined,
        AlreadyCompleted,
        WorklogDayAlreadyApproved
    }
}
