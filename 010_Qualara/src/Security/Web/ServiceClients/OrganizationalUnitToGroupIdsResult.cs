/*
 * Maps one organizational unit id to a read-only list of group ids.
 */
namespace Qualara.Security.Web.ServiceClients
{
    public class OrganizationalUnitToGroupIdsResult
    {
        public IReadOnlyList<int> GroupIds { get; set; }
        public int OrganizationalUnitId { get; set; }
    }
}
