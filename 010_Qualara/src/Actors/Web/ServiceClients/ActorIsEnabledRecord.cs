/*
 * Records one enabled or disabled state of an actor, tied to a metadata record by
 * MetadataRecordId. Actor points back to the actor, and audit info records creation and updates.
 */
using Qualara.Core.Contract.Api.Audit;
using System.Diagnostics;

namespace Qualara.Actors.Web.ServiceClients;

[DebuggerDisplay("ActorIsEnabledRecord Id={Id}")]
public class ActorIsEnabledRecord
{
  public Actor Actor { get; set; }
  public int ActorId { get; set; }
  public ModificationInfo CreatedInfo { get; set; }
  public int Id { get; set; }
  public bool IsEnabled { get; set; }
  public int MetadataRecordId { get; set; }
  public ModificationInfo UpdatedInfo { get; set; }
}
