/*
 * Describes one membership change: an actor id, a group reference, an operation type and an
 * optional organizational unit id.
 */
namespace Qualara.Actors.Web.ServiceClients;

public class MembershipOperation
{
    public int ActorId { get; set; }
    public GroupReference Group { get; set; }
    public MembershipOperationType Operation { get; set; }
    public int? OrganizationalUnitId { get; set; }
}
