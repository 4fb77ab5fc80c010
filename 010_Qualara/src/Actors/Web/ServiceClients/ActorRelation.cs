/*
 * Links a left and a right actor through a relation type. Each end and the type are held both as
 * an object and as an id, and each pair is set separately.
 */
using System.Diagnostics;

namespace Qualara.Actors.Web.ServiceClients;

[DebuggerDisplay("ActorRelation Id={Id}")]
public class ActorRelation
{
  public int Id { get; set; }
  public Actor LeftActor { get; set; }
  public int LeftActorId { get; set; }
  public ActorRelationType RelationType { get; set; }
  public int RelationTypeId { get; set; }
  public Actor RightActor { get; set; }
  public int RightActorId { get; set; }
}
