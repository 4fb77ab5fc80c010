/*
 * Holds an actor's nullable subscription flags and loyalty points count; Actor links back to the
 * Actor object.
 */
using System.Diagnostics;

namespace Qualara.Actors.Web.ServiceClients;

[DebuggerDisplay("ActorFinancialDataRecord Id={Id}")]
public class ActorFinancialDataRecord
{
  public Actor Actor { get; set; }
  public int ActorId { get; set; }
  public bool? HasActiveRentalContract { get; set; }
  public bool? HasActiveSubscription { get; set; }
  public int Id { get; set; }
  public int? LoyaltyPointsCount { get; set; }
}
