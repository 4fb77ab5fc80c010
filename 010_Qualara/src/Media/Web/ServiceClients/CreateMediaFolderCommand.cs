using System.Collections.Generic;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Media.Web.ServiceClients;

/// <summary>Command for the createMediaFolder operation.</summary>
public class CreateMediaFolderCommand : ICommandWithResult<int>
{
  public CreateMediaFolderCommand()
  {
    // Starts empty so callers may add updates without allocating the list.
    ModelUpdates = new List<IModelUpdateContract<MediaFolderEntity>>();
  }
  /// <summary> Get or set the Name.</summary>
  public required string Name { get; set; }
  /// <summary> Get or set the ModelUpdates.</summary>
  public List<IModelUpdateContract<MediaFolderEntity>> ModelUpdates { get; set;}
  /// <summary> Get or set the ParentId.</summary>
  public required int ParentId { get; set; }
}
