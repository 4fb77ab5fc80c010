using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Media.Web.ServiceClients;

/// <summary>Command for the deleteEntityNote operation.</summary>
public class DeleteEntityNoteCommand : ICommandWithResult<DeleteResultCode>, ICommand
{
  /// <summary> Get or set the EntityNoteId.</summary>
  public required int EntityNoteId
  {
    // Outcome comes back as a DeleteResultCode value.
    get;
    set;
  }
}
