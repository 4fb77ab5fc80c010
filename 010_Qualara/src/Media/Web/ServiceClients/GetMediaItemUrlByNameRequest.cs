using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Media.Web.ServiceClients;

/// <summary>
/// Request to get the url of the media item (i.e. the actual file content).
/// </summary>
public class GetMediaItemUrlByNameRequest : IRequest
{
  /// <summary>
  /// The filename of the media item to retrieve.
  /// </summary>
  public required string FileName
  {
    // Looked up by file name rather than by id.
    get;
    set;
  }
}
