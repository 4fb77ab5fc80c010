using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Media.Web.ServiceClients;

/// <summary>
/// Request to get the url of the media item (i.e. the actual file content).
/// </summary>
public class GetMediaItemUrlRequest : IRequest
{
  /// <summary>
  /// The id of the media item to retrieve.
  /// </summary>
  public required int Id { get; set; }
}
