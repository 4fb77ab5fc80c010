using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Media.Web.ServiceClients;

/// <summary>Command for the deleteEntityNoteAttachment operation.</summary>
public class DeleteEntityNoteAttachmentCommand : ICommandWithResult<DeleteResultCode>, ICommand
{
  /// <summary> Get or set the EntityNoteAttachmentId.</summary>
  public required int EntityNoteAttachmentId
  {
    // Returns a DeleteResultCode, so a failed delete shows up in the result value.
    get;
    set;
  }
}
