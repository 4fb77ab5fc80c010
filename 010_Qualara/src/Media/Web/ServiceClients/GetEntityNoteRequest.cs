using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Media.Web.ServiceClients;

/// <summary>Request to get the EntityNote.</summary>

public class GetEntityNoteRequest : IRequest
{
  /// <summary>
  /// Get or set the Id of the EntityNote.
  /// </summary>
  public required int Id
  {
    // Required id of the note.
    get;
    set;
  }
}
