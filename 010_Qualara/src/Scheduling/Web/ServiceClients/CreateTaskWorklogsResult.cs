/*
 * Wraps one CreateTaskWorklogsResultCode. An unset Code holds the enum's default value.
 */
namespace Qualara.Scheduling.Web.ServiceClients;

public class CreateTaskWorklogsResult
{
    public CreateTaskWorklogsResultCode Code { get; set; }
}
