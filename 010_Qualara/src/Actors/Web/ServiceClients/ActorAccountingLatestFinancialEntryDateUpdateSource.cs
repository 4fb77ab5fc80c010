/*
 * Sets an actor's latest financial entry date for one unit; the date is required but may be null.
 */
namespace Qualara.Actors.Web.ServiceClients;

public class ActorAccountingLatestFinancialEntryDateUpdateSource
{
  public int ActorId { get; set; }
  public required DateTimeOffset? LatestFinancialEntryDate { get; set; }
  public int OrganizationalUnitId { get; set; }
}
