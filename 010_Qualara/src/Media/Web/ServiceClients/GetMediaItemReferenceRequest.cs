using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Media.Web.ServiceClients;

/// <summary>
/// Request to get a reference to the media item.
/// </summary>
public class GetMediaItemReferenceRequest : IRequest
{
  /// <summary>
  /// Get or set the Id of the media item.
  /// </summary>
  public required int Id
  {
    // Required id of the item the reference is built for.
    get;
    set;
  }
}
