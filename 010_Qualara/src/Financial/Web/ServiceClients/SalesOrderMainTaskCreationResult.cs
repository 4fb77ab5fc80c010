/*
 * Pairs a result code with a task id that may be null.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public class SalesOrderMainTaskCreationResult
    {
        public SalesOrderMainTaskCreationResultCode Code { get; set; }

        public int? TaskId { get; set; }
    }
}
