/*
 * Pairs an actor id with an organizational unit id wrapped in Optional.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Accounting.Web.ServiceClients;
public class ActorAndOptionalOrganizationalUnit {
    public int ActorId { get; set; }
    public Optional<int> OrganizationalUnitId { get; set; }
}
