/*
 * Holds an actor-wide latest stock entry date with no unit; both members are required, and the
 * date may be null.
 */
namespace Qualara.Actors.Web.ServiceClients;

public class ActorInventoryOverallLatestStockEntryDateUpdateSource
{
  public required int ActorId { get; set; }
  public required DateTimeOffset? OverallLatestStockEntryDate { get; set; }
}
