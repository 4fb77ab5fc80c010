/*
 * Carries only the BecomeMemberUrl value that SeldatixLoginOption also holds.
 */
namespace Qualara.Security.Web.ServiceClients;

public class SeldatixLoginOptionInfo
{
    public string BecomeMemberUrl { get; set; }
}
