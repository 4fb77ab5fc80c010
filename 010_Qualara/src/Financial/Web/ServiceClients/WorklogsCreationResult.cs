/*
 * Reports a result code with counts of the days and minutes logged.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class WorklogsCreationResult
{
    public WorklogsCreationResultCode Code { get; set; }
    public int LoggedDays { get; set; }
    public int LoggedMinutes { get; set; }
}
