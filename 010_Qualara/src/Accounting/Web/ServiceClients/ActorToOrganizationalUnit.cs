/*
 * Maps an actor id to an organizational unit id held in Optional.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Accounting.Web.ServiceClients;
public class ActorToOrganizationalUnit {
    public int ActorId { get; set; }
    public Optional<int> OrganizationalUnitId { get; set; }
}
