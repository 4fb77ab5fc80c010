/*
 * Describes a named actor group tied to a Role, with an optional picture id and creation and
 * update audit info.
 */
using Qualara.Core.Contract.Api.Audit;
using System.Diagnostics;

namespace Qualara.Actors.Web.ServiceClients;

[DebuggerDisplay("ActorGroup Id={Id}")]
public class ActorGroup
{
  public ModificationInfo CreatedInfo { get; set; }
  public string DisplayName { get; set; }
  public int Id { get; set; }
  public int? PictureId { get; set; }
  public Role Role { get; set; }
  public ModificationInfo UpdatedInfo { get; set; }
}
