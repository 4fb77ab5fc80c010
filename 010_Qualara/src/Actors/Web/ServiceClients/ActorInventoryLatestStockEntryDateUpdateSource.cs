/*
 * Sets an actor's latest stock entry date for one unit; the date is required but may be null.
 */
namespace Qualara.Actors.Web.ServiceClients;

public class ActorInventoryLatestStockEntryDateUpdateSource
{
  public int ActorId { get; set; }
  public required DateTimeOffset? LatestStockEntryDate { get; set; }
  public int OrganizationalUnitId { get; set; }
}
