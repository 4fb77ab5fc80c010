using System.Collections.Generic;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Media.Web.ServiceClients;

/// <summary>
/// Request to get references to the media items.
/// </summary>
public class GetMediaItemReferencesRequest : IRequest
{
  /// <summary>
  /// Get or set the ids of the media items.
  /// </summary>
  public required IList<int> Ids
  {
    // Required list; one reference is requested per id.
    get;
    set;
  }
}
