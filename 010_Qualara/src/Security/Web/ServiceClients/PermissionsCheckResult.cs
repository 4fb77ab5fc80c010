/*
 * Tree of permission check results: each node holds an EntityReference, an organizational unit id,
 * its PermissionValues and nested ChildrenResults of the same type.
 */
namespace Qualara.Security.Web.ServiceClients
{
    public class PermissionsCheckResult
    {
        /// <summary>
        /// Both lists start empty, so a leaf node has zero children rather than null.
        /// </summary>
        public PermissionsCheckResult()
        {
            ChildrenResults = new List<PermissionsCheckResult>();
            PermissionValues = new List<PermissionValue>();
        }

        public IList<PermissionsCheckResult> ChildrenResults { get; set; }

        public EntityReference EntityReference { get; set; }

        public int OrganizationalUnitId { get; set; }
        public IList<PermissionValue> PermissionValues { get; set; }
    }
}
