using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Media.Web.ServiceClients;

/// <summary>Request to get the media item url or byte stream of file representation.</summary>
public class GetMediaItemRequest : IRequest
{
  /// <summary>
  /// Get or set the Id of the media item.
  /// </summary>
  public required int Id
  {
    // The response may be either a url or a byte stream.
    get;
    set;
  }
}
