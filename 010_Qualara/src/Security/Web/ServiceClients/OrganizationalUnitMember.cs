/*
 * Plain pair of ids placing a trustee in an organizational unit.
 */
namespace Qualara.Security.Web.ServiceClients
{
    public class OrganizationalUnitMember
    {
        public int OrganizationalUnitId { get; set; }
        public int TrusteeId { get; set; }
    }
}
