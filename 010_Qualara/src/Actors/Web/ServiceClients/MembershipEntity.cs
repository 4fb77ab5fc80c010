/*
 * Links an Actor to an ActorGroup; the organizational unit id is nullable, so the membership may
 * have no unit.
 */
using System.Diagnostics;

namespace Qualara.Actors.Web.ServiceClients;

[DebuggerDisplay("MembershipEntity Id={Id}")]
public class MembershipEntity
{
    #region Properties

    public Actor Actor { get; set; }

    public ActorGroup Group { get; set; }

    public int Id { get; set; }

    public int? OrganizationalUnitId { get; set; }

    #endregion
}
