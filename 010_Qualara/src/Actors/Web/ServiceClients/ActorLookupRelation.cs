/*
 * Names another actor and the SeldatixRelationType that links it.
 */
namespace Qualara.Actors.Web.ServiceClients;

public class ActorLookupRelation
{
  public int OtherActorId { get; set; }
  public SeldatixRelationType RelationType { get; set; }
}
