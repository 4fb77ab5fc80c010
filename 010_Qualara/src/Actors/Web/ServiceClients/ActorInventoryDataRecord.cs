/*
 * Holds per-unit inventory data for an actor; OrganizationalUnitId is required at initialization,
 * and the stock date may be null.
 */
using System.Diagnostics;

namespace Qualara.Actors.Web.ServiceClients;

[DebuggerDisplay("ActorInventoryDataRecord Id={Id}")]
public class ActorInventoryDataRecord
{
  public int ActorId { get; set; }

  public int Id { get; set; }

  public DateTimeOffset? LatestStockEntryDate { get; set; }

  public required int OrganizationalUnitId { get; set; }
}
