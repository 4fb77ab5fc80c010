/*
 * Holds one phone number of an actor with its kind; Owner links back to the Actor.
 */
using System.Diagnostics;

namespace Qualara.Actors.Web.ServiceClients;

[DebuggerDisplay("ActorPhone Id={Id}")]
public class ActorPhone
{
  public int Id { get; set; }
  public PhoneKind Kind { get; set; }
  public Actor Owner { get; set; }
  public Phone Phone { get; set; }
}
