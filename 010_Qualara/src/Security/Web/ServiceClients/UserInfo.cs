/*
 * Carries a user's id, display name and tenant name in short form.
 */
namespace Qualara.Security.Web.ServiceClients;

public class UserInfo
{
    public string DisplayName { get; set; }
    public int Id { get; set; }
    public string TenantName { get; set; }
}
