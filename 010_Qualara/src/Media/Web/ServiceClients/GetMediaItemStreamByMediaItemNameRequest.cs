using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Media.Web.ServiceClients;

/// <summary>
/// Request to get the stream of the media item (i.e. the actual file content).
/// </summary>
public class GetMediaItemStreamByMediaItemNameRequest : IRequest
{
  /// <summary>
  /// The MediaItemName of the media item to retrieve.
  /// </summary>
  public required string MediaItemName
  {
    // Name lookup; when several items share the name, which one is streamed is not set here.
    get;
    set;
  }
}
