using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Media.Web.ServiceClients;

/// <summary>Request to get the entityNoteFolder.</summary>

public class GetEntityNoteFolderRequest : IRequest
{
  /// <summary>
  /// Get or set the Id of the entityNoteFolder.
  /// </summary>
  public required int Id
  {
    // Required id; 0 is not rejected by this type.
    get;
    set;
  }
}
