using System.Collections.Generic;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Media.Web.ServiceClients;

/// <summary>Command for the createEntityNoteFolder operation.</summary>
public class CreateEntityNoteFolderCommand : ICommandWithResult<int>
{
  public CreateEntityNoteFolderCommand()
  {
    // Starts empty so the object initializer only needs Name and ParentFolderId.
    ModelUpdates = new List<IModelUpdateContract<EntityNoteFolder>>();
  }
  /// <summary> Get or set the Name.</summary>
  public required string Name { get; set; }
  /// <summary> Get or set the ModelUpdates.</summary>
  public List<IModelUpdateContract<EntityNoteFolder>> ModelUpdates { get; set;}
  /// <summary> Get or set the ParentFolderId.</summary>
  public required int ParentFolderId { get; set; }
}
