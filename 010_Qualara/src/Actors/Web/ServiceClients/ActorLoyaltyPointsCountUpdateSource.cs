/*
 * Carries a nullable loyalty points count for one actor, with no unit id.
 */
namespace Qualara.Actors.Web.ServiceClients;

public class ActorLoyaltyPointsCountUpdateSource
{
  public int ActorId { get; set; }
  public int? LoyaltyPointsCount { get; set; }
}
