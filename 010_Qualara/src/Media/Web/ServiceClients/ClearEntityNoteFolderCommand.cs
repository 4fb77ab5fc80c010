using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Media.Web.ServiceClients;

/// <summary>Command for the clearEntityNoteFolder operation.</summary>
public class ClearEntityNoteFolderCommand : ICommandWithResult<Unit>, ICommand
{
  /// <summary> Get or set the EntityNoteId.</summary>
  public required int EntityNoteId
  {
    // Required note id; the command returns Unit, so success carries no data beyond completing.
    get;
    set;
  }
}
