using Qualara.Core.Contract.Api.Requests;
using System.Collections.Generic;

namespace Qualara.Media.Web.ServiceClients;

/// <summary>
/// Request to get the url of the media item (i.e. the actual file content).
/// </summary>
public class GetMediaItemUrlsRequest : IRequest
{
  /// <summary>
  /// The id of the media item to retrieve.
  /// </summary>
  public required IList<int> Ids { get; set; }
}
