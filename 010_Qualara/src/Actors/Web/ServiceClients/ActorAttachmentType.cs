/*
 * Holds one attachment type; the debugger view shows Id and SystemName but not DisplayName.
 */
using System.Diagnostics;

namespace Qualara.Actors.Web.ServiceClients;

[DebuggerDisplay("ActorAttachmentType Id={Id} SystemName={SystemName}")]
public class ActorAttachmentType
{
  public string DisplayName { get; set; }
  public int Id { get; set; }
  public string SystemName { get; set; }
}
