/*
 * Holds an actor-wide latest financial entry date with no unit id; both members are required, and
 * the date may be null.
 */
namespace Qualara.Actors.Web.ServiceClients;

public class ActorAccountingOverallLatestFinancialEntryDateUpdateSource
{
  public required int ActorId { get; set; }
  public required DateTimeOffset? OverallLatestFinancialEntryDate { get; set; }
}
