using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Media.Web.ServiceClients;

/// <summary>
/// Request to get the thumbnail stream of the media item (i.e. the actual file content). Used also for public access (e.g. embedding).
/// </summary>
public class GetPublicThumbnailStreamRequest : IRequest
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
  /// The tenant of the media item whose thumbnail to retrieve.
  /// </summary>
  public required string Tenant { get; set; }
}
