using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Media.Web.ServiceClients;

/// <summary>Command for the createEntityNote operation.</summary>
public class CreateEntityNoteCommand : ICommandWithResult<int>
{
  public CreateEntityNoteCommand()
  {
    // Starts as an empty list so callers can append model updates directly after construction.
    ModelUpdates = new List<IModelUpdateContract<EntityNote>>();
  }
  /// <summary>Get or set the CreateForCurrentOrganizationalUnit.</summary>
  public Optional<bool> CreateForCurrentOrganizationalUnit { get; set; }
  /// <summary>Get or set the FolderId.</summary>
  public Optional<int> FolderId { get; set; }
  /// <summary>Get or set the ModelUpdates.</summary>
  public List<IModelUpdateContract<EntityNote>> ModelUpdates { get; set;}
  /// <summary>Get or set the Owner.</summary>
  public Optional<EntityNoteOwnerSource?> Owner { get; set; }
  /// <summary>Get or set the Subject.</summary>
  public required string Subject { get; set; }
}
