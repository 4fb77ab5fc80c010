using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Media.Web.ServiceClients;

/// <summary>
/// Request to get the thumbnail stream of the media item (i.e. the actual file content).
/// </summary>
public class GetThumbnailStreamRequest : IRequest
{
  /// <summary>
  /// The id of the media item whose thumbnail to retrieve.
  /// </summary>
  public required int Id { get; set; }

  /// <summary>
  /// The thumbnail size.
  /// </summary>
  public required ThumbnailSize Size { get; set; }

  /// <summary>
  /// The (optional) tenant of the media item whose thumbnail to retrieve. The tenant is required when using this route in an embedded context.
  /// </summary>
  public string? Tenant { get; set; }
}
