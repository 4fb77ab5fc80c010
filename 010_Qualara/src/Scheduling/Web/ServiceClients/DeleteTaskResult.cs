/*
 * Carries a single result code back from DeleteTaskCommand.
 */
namespace Qualara.Scheduling.Web.ServiceClients;

public class DeleteTaskResult
{
    public DeleteTaskResultCode ResultCode { get; set; }
}
