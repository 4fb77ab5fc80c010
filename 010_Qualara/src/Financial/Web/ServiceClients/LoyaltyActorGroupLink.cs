/*
 * Record pairing its own Id with an actor group id.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class LoyaltyActorGroupLink
{
    public int ActorGroupId { get; set; }
    public int Id { get; set; }
}
