using System.Collections.Generic;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Media.Web.ServiceClients;

/// <summary>
/// Request to get media folders
/// </summary>
public class GetMediaFoldersRequest : IRequest
{
  /// <summary>
  /// Get or set the ids of the folders.
  /// </summary>
  public required IList<int> FolderIds
  {
    // Required list; order and duplicates are passed on as given.
    get;
    set;
  }
}
