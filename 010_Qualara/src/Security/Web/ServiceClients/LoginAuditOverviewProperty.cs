/*
 * Numbers six property selectors 1 through 6, so a default of zero matches none of them.
 */
namespace Qualara.Security.Web.ServiceClients
{
    public enum LoginAuditOverviewProperty
    {
        OrganizationalUnitDisplayName = 1,
        UserName = 2,
        IpAddress = 3,
        FirstTimeLoginAt = 4,
        LastSuccessAt = 5,
        LastBlockAt = 6,
    }
}
