/*
 * Holds a user's id, name and organizational unit id.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    public class UserContext
    {
        public int OrganizationalUnitId { get; set; }
        public int UserId { get; set; }
        public string UserName { get; set; }
    }
}
