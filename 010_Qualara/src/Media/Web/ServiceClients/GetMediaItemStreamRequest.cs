using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Media.Web.ServiceClients;

/// <summary>
/// Request to get the stream of the media item (i.e. the actual file content).
/// </summary>
public class GetMediaItemStreamRequest : IRequest
{
  /// <summary>
  /// The id of the media item to retrieve.
  /// </summary>
  public required int Id { get; set; }
}
