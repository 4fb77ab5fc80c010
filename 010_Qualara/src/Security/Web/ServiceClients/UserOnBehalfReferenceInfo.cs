/*
 * Flattened view of one on-behalf link: target id, user name, enabled state and security code.
 */
namespace Qualara.Security.Web.ServiceClients;

public class UserOnBehalfReferenceInfo
{
    public bool IsUserEnabled { get; set; }
    public string SecurityCode { get; set; }
    public string UserName { get; set; }
    public int UserOnBehalfId { get; set; }
}
