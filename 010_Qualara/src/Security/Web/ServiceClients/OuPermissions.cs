/*
 * Groups UserPermissions entries under one organizational unit id; the constructor starts the list
 * empty, so callers can add without a null check.
 */
namespace Qualara.Security.Web.ServiceClients
{
    public class OuPermissions
    {
        public OuPermissions()
        {
            UserPermissions = new List<UserPermissions>();
        }

        public int OrganizationalUnitId { get; set; }
        public IList<UserPermissions> UserPermissions { get; set; }
    }
}
