using System.Collections.Generic;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Media.Web.ServiceClients;

/// <summary>
/// Request to get a reference to the media items.
/// </summary>
public class GetMediaItemsRequest : IRequest
{
  /// <summary>
  /// Get or set the MediaItemIds of the media item.
  /// </summary>
  public required IList<int> Ids
  {
    // Required list of the item ids to load.
    get;
    set;
  }
}
