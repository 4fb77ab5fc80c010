using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Media.Web.ServiceClients;

/// <summary>
/// Request to get external access url.
/// </summary>
public class GetExternalAccessUrlRequest : IRequest
{
  /// <summary>
  /// The id of the media item to retrieve.
  /// </summary>
  public required int MediaItemId { get; set; }
}
