/*
 * Task deletion results, where DetachedButNotDeleted is 2.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public enum DeleteSalesOrderTaskResult
    {
        Success = 1,
        DetachedButNotDeleted,
        TaskHasBookedWorklogs
    }
}
