using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Media.Web.ServiceClients;

/// <summary>
/// Request to get all media items with a certain MediaItemName.
/// </summary>
public class GetMediaItemsByMediaItemNameRequest : IRequest
{
  /// <summary>
  /// Get or set the MediaItemName.
  /// </summary>
  public required string MediaItemName
  {
    // Several items may share one name, so the response can hold many of them.
    get;
    set;
  }
}
