/*
 * Holds only a group id, and MembershipOperation uses it to point at a group.
 */
namespace Qualara.Actors.Web.ServiceClients;

public class GroupReference
{
    public int Id { get; set; }
}
