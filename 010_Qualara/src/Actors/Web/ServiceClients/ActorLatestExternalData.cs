/*
 * Holds an actor's overall latest financial and stock entry dates, matching the fields of the two
 * overall update sources.
 */
using System.Diagnostics;

namespace Qualara.Actors.Web.ServiceClients;

[DebuggerDisplay("ActorLatestExternalData Id={Id}")]
public class ActorLatestExternalData
{
  public int Id { get; set; }
  public DateTimeOffset? OverallLatestFinancialEntryDate { get; set; }
  public DateTimeOffset? OverallLatestStockEntryDate { get; set; }
}
