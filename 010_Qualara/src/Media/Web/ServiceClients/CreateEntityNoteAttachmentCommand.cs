using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using System.Collections.Generic;

namespace Qualara.Media.Web.ServiceClients;

/// <summary>Command for the createEntityNoteAttachment operation.</summary>
public class CreateEntityNoteAttachmentCommand : ICommandWithResult<int>
{
  public CreateEntityNoteAttachmentCommand()
  {
    // Initialized here so callers can add updates without a null check; a setter may still replace
    // it with null.
    ModelUpdates = new List<IModelUpdateContract<EntityNoteAttachment>>();
  }
  /// <summary>Get or set the EntityNoteId.</summary>
  public required int EntityNoteId { get; set; }
  /// <summary>Get or set the MediaItemId.</summary>
  public required int MediaItemId { get; set; }

  /// <summary>Get or set the ModelUpdates.</summary>
  public List<IModelUpdateContract<EntityNoteAttachment>> ModelUpdates { get; set;}
}
