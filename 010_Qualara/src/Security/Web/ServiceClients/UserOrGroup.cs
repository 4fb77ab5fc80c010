/*
 * Holds an optional Group and an optional User alongside a TrusteeKind value.
 */
namespace Qualara.Security.Web.ServiceClients;

public class UserOrGroup
{
    public Group? Group { get; set; }
    public TrusteeKind Kind { get; set; }
    public User? User { get; set; }
}
