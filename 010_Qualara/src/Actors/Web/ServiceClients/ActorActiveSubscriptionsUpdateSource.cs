/*
 * Carries the subscription and rental-contract flags for one actor as non-nullable booleans,
 * unlike ActorFinancialDataRecord.
 */
namespace Qualara.Actors.Web.ServiceClients;

public class ActorActiveSubscriptionsUpdateSource
{
  public int ActorId { get; set; }
  public bool HasActiveRentalContract { get; set; }
  public bool HasActiveSubscription { get; set; }
}
