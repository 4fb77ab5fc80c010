using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Media.Web.ServiceClients;

/// <summary>Command for the deleteEntityNoteFolder operation.</summary>
public class DeleteEntityNoteFolderCommand : ICommandWithResult<DeleteResultCode>, ICommand
{
  /// <summary> Get or set the FolderId.</summary>
  public required int FolderId
  {
    // Outcome comes back as a DeleteResultCode value.
    get;
    set;
  }
}
