/*
 * Returns the id of the task used for logging work.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public class SalesOrderTaskForLoggingWorkResult
    {
        public int TaskId { get; set; }
    }
}
