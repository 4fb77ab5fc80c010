/*
 * Links one EAV field value to an actor by ActorId; the debugger view shows only the Id of this
 * link.
 */
using Qualara.Core.Contract.Api.EavFields.Entities;
using System.Diagnostics;

namespace Qualara.Actors.Web.ServiceClients;

[DebuggerDisplay("ActorEavFieldValue Id={Id}")]
public class ActorEavFieldValue
{
  public int ActorId { get; set; }
  public EavFieldValue EavFieldValue { get; set; }
  public int Id { get; set; }
}
