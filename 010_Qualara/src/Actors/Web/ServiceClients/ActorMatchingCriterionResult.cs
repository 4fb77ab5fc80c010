/*
 * Pairs a matching criterion kind with the kind of match found.
 */
namespace Qualara.Actors.Web.ServiceClients;

public class ActorMatchingCriterionResult
{
  public ActorMatchingCriterionKind Kind { get; set; }

  public MatchKind MatchKind { get; set; }
}
