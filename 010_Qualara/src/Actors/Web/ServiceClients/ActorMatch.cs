/*
 * Lists, for one actor, the result of each matching criterion.
 */
using System.Collections.Generic;

namespace Qualara.Actors.Web.ServiceClients;

public class ActorMatch
{
  public int ActorId { get; set; }
  public IReadOnlyList<ActorMatchingCriterionResult> CriterionMatches { get; set; }
}
